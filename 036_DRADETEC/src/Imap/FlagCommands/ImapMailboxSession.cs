namespace Imap.FlagCommands {
	/// <summary>
	/// Holds only the mailbox name given at construction.
	/// </summary>
	internal class ImapMailboxSession : ImapSessionBase {
		private string mailboxName;
		public ImapMailboxSession(string mailboxName) : base(false, true) {
			this.mailboxName = mailboxName;
		}
	}
}
