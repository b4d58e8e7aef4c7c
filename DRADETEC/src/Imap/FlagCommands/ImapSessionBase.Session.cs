using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Imap.FlagCommands {
	internal abstract partial class ImapSessionBase {
		/// <summary>
		/// Set when the session failed: no reply, a protocol error, or a final line other than OK.
		/// </summary>
		protected bool jf;

		/// <summary>
		/// セッションが失敗したかを取得します。
		/// </summary>
		public bool Error {
			get { return this.jf; }
		}

		/// <summary>
		/// サーバーが NO で応答したかを取得します。
		/// </summary>
		public bool NO { get; protected set; }

		/// <summary>
		/// The CAPABILITY word a server must list for this command; null when every server has it.
		/// </summary>
		internal virtual string CapabilityName {
			get { return null; }
		}

		/// <summary>
		/// IMAPのコマンドを送受信します。
		/// </summary>
		protected abstract void Execute();

		protected override void OnExecute() {
			this.Execute();
		}

		/// <summary>
		/// Forgets the result of an earlier run, so the session starts clean each time it is sent.
		/// </summary>
		protected override void ClearData() {
			this.jf = false;
			this.NO = false;
			this.BytesReceived = 0;
			this.binaryParts.Clear();
		}

		/// <summary>
		/// Sets NO from the tagged status line, the last line of a reply.
		/// </summary>
		protected void CheckNo(string response) {
			this.NO = response != null && LastLine(response).StartsWith("NO");
		}

		/// <summary>
		/// The last non-empty line of a reply.
		/// </summary>
		protected static string LastLine(string response) {
			string[] lines = response.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			return lines.Length == 0 ? string.Empty : lines[lines.Length - 1];
		}

		/// <summary>
		/// IMAPの引用符付き文字列にして返します。
		/// </summary>
		protected static string Quote(string value) {
			return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		/// <summary>
		/// メールの UID を UID 集合の書式 ("1,5,7") にして返します。
		/// </summary>
		protected static string UidSet(DRADETEC.Net.MailData_Imap[] mails) {
			return string.Join(",", Array.ConvertAll(mails, m => m.UID));
		}

		private partial class ResponseReader {
			/// <summary>
			/// Set when the buffered bytes could not satisfy the last request, so the next poll
			/// must read from the stream.
			/// </summary>
			private bool needMore;

			private int Pending {
				get { return this.chunks.Count == 0 ? 0 : this.chunks[0].Length; }
			}

			/// <summary>
			/// Reports whether data can be taken. When the buffer cannot serve the last request it
			/// blocks on the stream (bounded by the socket timeout); a closed stream throws.
			/// </summary>
			public bool yy() {
				if (this.Pending != 0 && !this.needMore) {
					return true;
				}
				int n = this.stream.Read(this.buffer, 0, this.buffer.Length);
				if (n <= 0) {
					throw new IOException();
				}
				byte[] data = new byte[this.Pending + n];
				if (this.Pending != 0) {
					Array.Copy(this.chunks[0], data, this.Pending);
				}
				Array.Copy(this.buffer, 0, data, this.Pending, n);
				this.chunks.Clear();
				this.chunks.Add(data);
				this.needMore = false;
				return true;
			}

			/// <summary>
			/// Takes up to count buffered bytes; null when none is buffered.
			/// </summary>
			public byte[] yy(int count) {
				if (this.Pending == 0) {
					this.needMore = true;
					return null;
				}
				return this.Take(Math.Min(count, this.Pending));
			}

			/// <summary>
			/// Takes one buffered line with its CRLF; null when no whole line is buffered yet.
			/// </summary>
			public string afc() {
				if (this.Pending != 0) {
					byte[] data = this.chunks[0];
					for (int i = 1; i < data.Length; i++) {
						if (data[i - 1] == 0x0d && data[i] == 0x0a) {
							return Encoding.UTF8.GetString(this.Take(i + 1));
						}
					}
				}
				this.needMore = true;
				return null;
			}

			private byte[] Take(int count) {
				byte[] data = this.chunks[0];
				byte[] result = new byte[count];
				Array.Copy(data, result, count);
				this.chunks.Clear();
				if (count < data.Length) {
					byte[] rest = new byte[data.Length - count];
					Array.Copy(data, count, rest, 0, rest.Length);
					this.chunks.Add(rest);
				}
				return result;
			}
		}
	}
}
