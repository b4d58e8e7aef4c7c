/*
 * Fetches the UID, size and flags of messages start through end in the selected mailbox, and
 * parses each untagged FETCH line into three parallel arrays in the order the server sent them.
 * When the FETCH fails, the method returns before assigning the arrays.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Imap.FlagCommands {
	/// <summary>
	/// FETCH start:end (UID RFC822.SIZE FLAGS): the UID, size and flags of each message, in the
	/// order the server sends them.
	/// </summary>
	internal class FetchMailDataCommand : ImapSessionBase {
		/// <summary>
		/// Takes the item list inside the outer parentheses, e.g. "* 3 FETCH (UID 42 RFC822.SIZE
		/// 1024 FLAGS (\Seen))" gives "UID 42 RFC822.SIZE 1024 FLAGS (\Seen)".
		/// </summary>
		private static readonly Regex fetch = new Regex(@"^\* \d+ FETCH \((?<items>.*)\)\s*$");
		private static readonly Regex uid = new Regex(@"UID (?<n>\d+)");
		private static readonly Regex size = new Regex(@"RFC822\.SIZE (?<n>\d+)");
		private static readonly Regex flags = new Regex(@"FLAGS \((?<f>[^)]*)\)");
		private readonly int start;
		private readonly int end;

		public string[] Uids { get; private set; }
		public int[] Sizes { get; private set; }
		/// <summary>
		/// One flag list per message, empty when the message has no FLAGS item.
		/// </summary>
		public List<string>[] CtIds { get; private set; }

		public FetchMailDataCommand(int start, int end) : base(false, true) {
			this.start = start;
			this.end = end;
		}

		protected override void Execute() {
			List<string> uids = new List<string>();
			List<int> sizes = new List<int>();
			List<List<string>> flagLists = new List<List<string>>();
			// An empty mailbox has no sequence numbers to fetch.
			if (this.start <= this.end) {
				string text = this.SendCommand(string.Format("FETCH {0}:{1} (UID RFC822.SIZE FLAGS)", this.start, this.end));
				if (this.jf) {
					return;
				}
				foreach (string line in text.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries)) {
					Match m = fetch.Match(line);
					if (!m.Success) {
						continue;
					}
					string items = m.Groups["items"].Value;
					Match u = uid.Match(items);
					// A line with no UID adds nothing to any list, so the three lists stay
					// aligned.
					if (!u.Success) {
						continue;
					}
					Match s = size.Match(items);
					Match f = flags.Match(items);
					uids.Add(u.Groups["n"].Value);
					// A missing size becomes 0, and int.Parse throws for a size above
					// int.MaxValue.
					sizes.Add(s.Success ? int.Parse(s.Groups["n"].Value) : 0);
					flagLists.Add(f.Success ? new List<string>(f.Groups["f"].Value.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)) : new List<string>());
				}
			}
			this.Uids = uids.ToArray();
			this.Sizes = sizes.ToArray();
			this.CtIds = flagLists.ToArray();
		}
	}
}
