using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// UID SEARCH CHARSET UTF-8 with the given keys; SearchResult holds the UIDs found. Keys with
	/// non-ASCII or special text go as literals, each sent after the server's continuation
	/// request.
	/// </summary>
	internal class SearchCriteria : ImapSessionBase {
		private static readonly Regex search = new Regex(@"^\* SEARCH(?<uids>( \d+)*)", RegexOptions.Multiline);
		private readonly SearchKeyBase[] keys;

		public string[] SearchResult { get; private set; }

		public SearchCriteria(SearchKeyBase[] keys) : base(false, true) {
			this.keys = keys;
		}

		protected override void Execute() {
			// Each literal is recorded in the order its text appears; a NUL marks where the
			// command is cut to wait for the continuation request.
			List<byte[]> literals = new List<byte[]>();
			SearchKeyBase.GetCommandMethod insert = delegate(SearchKeyBase.SendData data) {
				if (data.Data == null) {
					return data.Text;
				}
				literals.Add(data.Data);
				return data.Text + "\0";
			};
			StringBuilder criteria = new StringBuilder();
			foreach (SearchKeyBase key in this.keys) {
				criteria.Append(" ").Append(insert(key.GetSendData(insert)));
			}
			if (this.keys.Length == 0) {
				criteria.Append(" ALL");
			}
			string[] segments = criteria.ToString().Split('\0');

			this.responseMatcher = text => text.StartsWith("+");
			string response = this.SendCommand("UID SEARCH CHARSET UTF-8" + segments[0]);
			for (int i = 0; i < literals.Count; i++) {
				if (this.jf || !response.StartsWith("+")) {
					this.CheckNo(response);
					this.jf = true;
					return;
				}
				MemoryStream part = new MemoryStream();
				part.Write(literals[i], 0, literals[i].Length);
				byte[] rest = Encoding.ASCII.GetBytes(segments[i + 1]);
				part.Write(rest, 0, rest.Length);
				response = this.SendStream(part);
			}
			this.CheckNo(response);
			if (this.jf) {
				return;
			}
			Match m = search.Match(response);
			this.SearchResult = m.Success ? m.Groups["uids"].Value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
		}
	}
}
