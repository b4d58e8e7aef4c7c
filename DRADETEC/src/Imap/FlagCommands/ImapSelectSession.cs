using System.Text.RegularExpressions;
using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// SELECT: selects a mailbox and stores its message count, recent count, UIDVALIDITY and
	/// flag names in the Mailbox.
	/// </summary>
	internal class ImapSelectSession : ImapSessionBase {
		private static readonly Regex exists = new Regex(@"^\* (?<n>\d+) EXISTS", RegexOptions.Multiline);
		private static readonly Regex recent = new Regex(@"^\* (?<n>\d+) RECENT", RegexOptions.Multiline);
		private static readonly Regex uidValidity = new Regex(@"\[UIDVALIDITY (?<n>\d+)\]");
		private static readonly Regex flags = new Regex(@"^\* FLAGS \((?<f>[^)]*)\)", RegexOptions.Multiline);
		private readonly Mailbox mailbox;

		public ImapSelectSession(Mailbox mailbox) : base(false, true) {
			this.mailbox = mailbox;
		}

		protected override void Execute() {
			string text = this.SendCommand("SELECT " + Quote(this.mailbox.EncodeName));
			this.CheckNo(text);
			if (this.jf) {
				return;
			}
			Match m;
			if ((m = exists.Match(text)).Success) {
				this.mailbox.ExistsCount = int.Parse(m.Groups["n"].Value);
			}
			if ((m = recent.Match(text)).Success) {
				this.mailbox.RecentCount = int.Parse(m.Groups["n"].Value);
			}
			if ((m = uidValidity.Match(text)).Success) {
				// UIDVALIDITY is an unsigned 32-bit number; it is kept bit for bit in the int.
				this.mailbox.UIDValidity = unchecked((int)uint.Parse(m.Groups["n"].Value));
			}
			if ((m = flags.Match(text)).Success) {
				this.mailbox.FlagNames = m.Groups["f"].Value.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			}
		}
	}
}
