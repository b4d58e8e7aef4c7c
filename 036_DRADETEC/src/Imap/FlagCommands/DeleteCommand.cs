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
			string text = this.SendCommand("DELETE " + Quote(this.mailbox.EncodeName));
			this.CheckNo(text);
		}
	}
}
