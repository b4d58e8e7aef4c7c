using System;
using System.IO;
using System.Text;
using DRADETEC.Net;
using Mail.Transport;

namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// A POP3 exchange run on the connection's send thread: it writes command lines, reads status
	/// lines and multi-line replies, and reports the bytes read so far in ReadLength.
	/// </summary>
	internal abstract class POP3CommandBase : PopCommand
	{
		private StreamLineReader reader;
		private volatile int readLength;
		private byte[] resultByte;
		private bool isErr;

		/// <summary>複数行応答の受信中に、受信済みのバイト数を通知します。</summary>
		public event DataReceiveHandler ProgressChanged;

		/// <summary>コマンドの処理が終わったことを通知します。</summary>
		public event EventHandler WasEnd;

		/// <summary>複数行応答のうち、これまでに受信したバイト数</summary>
		public int ReadLength
		{
			get { return readLength; }
		}

		/// <summary>複数行応答の本体 (終端の "." 行を除き、ドットの重なりを戻したもの)</summary>
		public byte[] CommandResultByte
		{
			get { return resultByte; }
		}

		/// <summary>サーバーが -ERR を返したか、応答が無かったか</summary>
		public bool IsErr
		{
			get { return isErr; }
		}

		/// <param name="async">true なら終了を待たずにキューへ入れます</param>
		protected POP3CommandBase(bool async)
			: base(async, false)
		{
		}

		/// <summary>
		/// POP3のコマンドを送受信します。成功したら true を返します。
		/// </summary>
		protected abstract bool Execute();

		protected override void ClearData()
		{
			readLength = 0;
			resultByte = null;
			isErr = false;
		}

		/// <summary>
		/// A broken or timed-out connection counts as an error; WasEnd is raised in every case.
		/// </summary>
		protected override void OnExecute()
		{
			reader = new StreamLineReader(abh);
			try
			{
				isErr = !Execute();
			}
			catch (IOException)
			{
				isErr = true;
			}
			finally
			{
				if (WasEnd != null)
				{
					WasEnd(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Writes the command line (none when null) and returns the status line, or null when the
		/// server sent none.
		/// </summary>
		protected string SendCommand(string command)
		{
			if (command != null)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(command + CRLF);
				abh.Write(bytes, 0, bytes.Length);
				abh.Flush();
				SendMessage(new MessageArgs(command + CRLF, MessageTypes.Send));
			}
			string line = reader.ReadLine();
			if (line != null)
			{
				jk(new MessageArgs(line, MessageTypes.Receive));
			}
			return line;
		}

		/// <summary>
		/// True for a "+OK" status line.
		/// </summary>
		protected static bool IsOk(string line)
		{
			return line != null && line.StartsWith("+OK");
		}

		/// <summary>
		/// Reads a multi-line reply up to the line holding a single dot; a leading doubled dot is
		/// undone. The result is stored as CommandResultByte and returned, or null when the
		/// connection ended first.
		/// </summary>
		protected byte[] ReadMultiLine()
		{
			MemoryStream data = new MemoryStream();
			while (true)
			{
				byte[] line = reader.ReadLineBytes();
				if (line == null)
				{
					return null;
				}
				if (line.Length == 3 && line[0] == 0x2e)
				{
					break;
				}
				int skip = (line.Length > 0 && line[0] == 0x2e) ? 1 : 0;
				data.Write(line, skip, line.Length - skip);
				readLength += line.Length;
				if (ProgressChanged != null)
				{
					ProgressChanged(this, new DataReceiveArgs(readLength));
				}
			}
			resultByte = data.ToArray();
			return resultByte;
		}
	}
}
