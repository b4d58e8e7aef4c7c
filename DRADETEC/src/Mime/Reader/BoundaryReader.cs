/*
 * Splits a MIME body stream at a boundary line. The private read pulls CRLF-terminated lines one
 * byte at a time and copies them into a MemoryStream until a line equals the key followed by CRLF,
 * by "--" and CRLF, or by "--" at end of input. The public read then sets End from that matched
 * line and drops the CRLF that precedes the boundary. End is true until a matched line ends in
 * "--", which sets it false.
 */
using System.IO;

namespace DRADETEC.Reader
{
	class BoundaryReader
	{
		private Stream input;
		private byte[] lastLine;
		private bool _End;
		public bool End
		{
			get
			{
				return this._End;
			}
			private set
			{
				this._End = value;
			}
		}

		public BoundaryReader(Stream input)
		{
			this.input = input;
			End = true;
		}

		public MemoryStream readToEnd()
		{
			// With an empty key, a bare empty line counts as a match, so reading stops at the
			// first blank line (or at end of input) and that line is not copied.
			return this.read(new byte[0], true);
		}

		public MemoryStream read(byte[] key)
		{
			lastLine = null;
			MemoryStream ms = this.read(key, false);
			End = true;
			// Example: with key "--b", the matched line "--b--" has length 5, not 3, and ends in
			// two hyphens, so End becomes false.
			if (lastLine != null && lastLine.Length != key.Length && 2 <= lastLine.Length)
			{
				if (lastLine[lastLine.Length - 2] == 0x2D && lastLine[lastLine.Length - 1] == 0x2D)
				{
					End = false;
				}
			}
			byte[] read = new byte[2];
			if (2 <= ms.Length)
			{
				ms.Position = ms.Length - 2;
				ms.Read(read, 0, 2);
				// The CRLF before a boundary belongs to the delimiter, so it is cut from the
				// part's content.
				if (read[0] == 0x0D && read[1] == 0x0A)
				{
					byte[] buffer = new byte[ms.Length - 2];
					ms.Position = 0;
					ms.Read(buffer, 0, buffer.Length);
					ms = new MemoryStream(buffer);
				}
			}
			ms.Position = 0;
			return ms;
		}

		private MemoryStream read(byte[] key, bool toEnd)
		{
			MemoryStream ms = new MemoryStream();

			bool end = false;
			int length = 0;
			byte[] line = new byte[10240];
			int p;
			while (!end)
			{
				line = new byte[10240];
				length = 0;
				p = 0;
				int ch;
				while ((ch = input.ReadByte()) != -1)
				{
					if (p == line.Length)
					{
						System.Array.Resize(ref line, line.Length * 2);
					}
					line[p] = (byte)ch;

					p++;
					length++;
					if (ch == 0x0A && 2 <= p)
					{
						if (line[p - 2] == 0x0D)
						{
							length -= 2;
							break;
						}
					}
				}
				if (ch == -1)
				{
					end = true;
				}

				if (toEnd && length != key.Length)
				{
					ms.Write(line, 0, p);
					continue;
				}
				else
				{
					if (length < key.Length)
					{
						ms.Write(line, 0, p);
					}
					else
					{
						bool hit = true;
						for (int i = 0; i < key.Length; i++)
						{
							if (line[i] != key[i])
							{
								hit = false;
								break;
							}
						}
						if (hit && key.Length != 0)
						{
							hit = false;
							if (key.Length + 2 <= line.Length && line[key.Length] == 0x0D & line[key.Length + 1] == 0x0A)
							{
								hit = true;
							}
							if (key.Length + 4 <= line.Length && line[key.Length] == 0x2D && line[key.Length + 1] == 0x2D && line[key.Length + 2] == 0x0D & line[key.Length + 3] == 0x0A)
							{
								hit = true;
							}
							if (key.Length + 2 <= line.Length && line[key.Length] == 0x2D && line[key.Length + 1] == 0x2D && key.Length + 2 == length)
							{
								hit = true;
							}
							if (!hit)
							{
								hit = false;
							}
						}
						if (!hit)
						{
							ms.Write(line, 0, p);
						}
						else
						{

							ms.Position = 0;


							lastLine = new byte[length];
							for (int i = 0; i < length; i++)
							{
								lastLine[i] = line[i];
							}

							end = true;
						}
					}
				}
			}

			ms.Position = 0;
			return ms;
		}
	}
}
