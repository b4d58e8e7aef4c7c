using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// UID COPY: copies messages of the selected mailbox into another mailbox.
	/// </summary>
	internal class ImapCopyCommand : ImapSessionBase {
		private readonly MailData_Imap[] mails;
		private readonly Mailbox target;

		public ImapCopyCommand(MailData_Imap[] mails, Mailbox target) : base(false, true) {
			this.mails = mails;
			this.target = target;
		}

		protected override void Execute() {
			string text = this.SendCommand("UID COPY " + UidSet(this.mails) + " " + Quote(this.target.EncodeName));
			this.CheckNo(text);
		}
	}
}
