namespace Imap.FlagCommands {
	/// <summary>
	/// Holds only the mailbox name given at construction.
	/// </summary>
	internal class ImapMailboxSession : ImapSessionBase {
		private string mailboxName;
		public ImapMailboxSession(string mailboxName) : base(false, true) {
			this.mailboxName = mailboxName;
		}
		/// <summary>
		/// CREATE: makes a mailbox of the (already encoded) name.
		/// </summary>
		protected override void Execute() {
			string text = this.SendCommand("CREATE " + Quote(this.mailboxName));
			this.CheckNo(text);
		}
	}
}
