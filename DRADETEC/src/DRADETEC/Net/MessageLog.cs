using System.Collections.Generic;

namespace DRADETEC.Net
{
	/// <summary>
	/// サーバーとの送受信のログを保持するキューです。
	/// </summary>
	/// <remarks>
	/// The connection threads write into a temporary list; WriteBack moves those entries into the
	/// queue the caller reads, so a reader never sees a half-written batch.
	/// </remarks>
	public class MessageLog
	{
		private readonly object _lock = new object();
		private readonly List<MessageArgs> tmpLog = new List<MessageArgs>();
		private readonly Queue<MessageArgs> log = new Queue<MessageArgs>();

		internal MessageLog()
		{
		}

		/// <summary>
		/// 読み出していないログが無ければ true を返します。
		/// </summary>
		public bool Eof()
		{
			lock (_lock)
			{
				return log.Count == 0;
			}
		}

		/// <summary>
		/// 最も古いログを取り出します。ログが無ければ null を返します。
		/// </summary>
		public MessageArgs Dequeue()
		{
			lock (_lock)
			{
				return log.Count == 0 ? null : log.Dequeue();
			}
		}

		internal void WriteTmpLog(MessageArgs e)
		{
			lock (_lock)
			{
				tmpLog.Add(e);
			}
		}

		/// <summary>
		/// True while entries wait in the temporary list.
		/// </summary>
		internal bool isUpdateOk
		{
			get
			{
				lock (_lock)
				{
					return tmpLog.Count != 0;
				}
			}
		}

		internal void WriteBack()
		{
			lock (_lock)
			{
				foreach (MessageArgs e in tmpLog)
				{
					log.Enqueue(e);
				}
				tmpLog.Clear();
			}
		}
	}
}
