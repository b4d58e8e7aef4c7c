using System.IO;
using System.Text;

namespace Mail.Transport
{
	/// <summary>
	/// Reads CRLF-terminated lines and raw bytes from a server stream through a small buffer, for
	/// the line protocols (POP3, SMTP). One reader serves one session: the server sends nothing
	/// past the reply a session waits for, so no bytes are left behind for the next one.
	/// </summary>
	internal class StreamLineReader
	{
		private readonly Stream stream;
		private readonly byte[] buffer = new byte[8192];
		private int position;
		private int length;

		public StreamLineReader(Stream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Returns the next line with its CRLF, as raw bytes, or null when the stream ended
		/// first.
		/// </summary>
		public byte[] ReadLineBytes()
		{
			MemoryStream line = new MemoryStream();
			int last = -1;
			while (true)
			{
				if (position == length)
				{
					length = stream.Read(buffer, 0, buffer.Length);
					position = 0;
					if (length <= 0)
					{
						length = 0;
						return null;
					}
				}
				byte b = buffer[position++];
				line.WriteByte(b);
				if (last == 0x0d && b == 0x0a)
				{
					return line.ToArray();
				}
				last = b;
			}
		}

		/// <summary>
		/// Returns the next line with its CRLF, or null when the stream ended first.
		/// </summary>
		public string ReadLine()
		{
			byte[] line = ReadLineBytes();
			return line == null ? null : Encoding.UTF8.GetString(line);
		}
	}
}
