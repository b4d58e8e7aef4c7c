using System.Collections.Generic;
using System.Text.RegularExpressions;
using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// UID STORE on a set of messages; adv holds each message's flags as the server reports them
	/// afterwards, in the order of the mails given.
	/// </summary>
	internal abstract class ImapFlagsResult : ImapSessionBase {
		private static readonly Regex fetch = new Regex(@"^\* \d+ FETCH \((?<items>.*)\)\s*$");
		private static readonly Regex uid = new Regex(@"UID (?<n>\d+)");
		private static readonly Regex flags = new Regex(@"FLAGS \((?<f>[^)]*)\)");
		private readonly string[] flagNames;
		private readonly MailData_Imap[] mails;

		/// <summary>
		/// Flags per mail after the store; a mail the server did not report keeps its old flags.
		/// </summary>
		internal string[][] adv;

		protected ImapFlagsResult(string[] flags, MailData_Imap[] mails) : base(false, true) {
			this.flagNames = flags;
			this.mails = mails;
		}

		/// <summary>
		/// Builds the STORE command for the UID set and sends it through GetIMAPResult.
		/// </summary>
		protected abstract string BuildFlagCommand(string set, string[] Flags);

		protected override void Execute() {
			this.BuildFlagCommand(UidSet(this.mails), this.flagNames);
		}

		/// <summary>
		/// Sends the command and reads the FLAGS of each message from the untagged FETCH replies.
		/// </summary>
		protected string GetIMAPResult(string command) {
			string text = this.SendCommand(command);
			Dictionary<string, string[]> result = new Dictionary<string, string[]>();
			foreach (string line in text.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries)) {
				Match m = fetch.Match(line);
				if (!m.Success) {
					continue;
				}
				Match u = uid.Match(m.Groups["items"].Value);
				Match f = flags.Match(m.Groups["items"].Value);
				if (u.Success && f.Success) {
					result[u.Groups["n"].Value] = f.Groups["f"].Value.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
				}
			}
			this.adv = new string[this.mails.Length][];
			for (int i = 0; i < this.mails.Length; i++) {
				string[] mailFlags;
				this.adv[i] = result.TryGetValue(this.mails[i].UID, out mailFlags) ? mailFlags : this.mails[i].Flags;
			}
			return text;
		}
	}
}
