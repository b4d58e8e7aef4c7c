using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// メールボックスを削除します (DELETE)。
	/// </summary>
	internal class DeleteCommand : ImapSessionBase {
		private readonly Mailbox mailbox;

		public DeleteCommand(Mailbox mailbox) : base(false, true) {
			this.mailbox = mailbox;
		}

		protected override void Execute() {
			// The mailbox is often the selected one (reading it selects it); deleting the selected
			// mailbox makes the server (dovecot) drop the connection, so nothing stays selected.
			// A server with nothing selected answers BAD; that answer is not the delete's.
			this.SendCommand("UNSELECT");
			this.jf = false;
			string text = this.SendCommand("DELETE " + Quote(this.mailbox.EncodeName));
			this.CheckNo(text);
		}
	}
}
