/*
 * Renames a mailbox by quoting the mailbox's EncodeName and newName as given; CheckNo records
 * whether the server's final status line was NO.
 */
using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// メールボックスの名前を変更します (RENAME)。
	/// </summary>
	internal class RenameCommand : ImapSessionBase {
		private readonly Mailbox mailbox;
		private readonly string newName;

		public RenameCommand(Mailbox mailbox, string newName) : base(false, true) {
			this.mailbox = mailbox;
			this.newName = newName;
		}

		protected override void Execute() {
			string text = this.SendCommand("RENAME " + Quote(this.mailbox.EncodeName) + " " + Quote(this.newName));
			this.CheckNo(text);
		}
	}
}
