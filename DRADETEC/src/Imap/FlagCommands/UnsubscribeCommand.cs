/*
 * Removes a mailbox from the subscription list by its quoted EncodeName; NO becomes true when the
 * server's final status line starts with NO.
 */
using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// メールボックスの購読をやめます (UNSUBSCRIBE)。
	/// </summary>
	internal class UnsubscribeCommand : ImapSessionBase {
		private readonly Mailbox mailbox;

		public UnsubscribeCommand(Mailbox mailbox) : base(false, true) {
			this.mailbox = mailbox;
		}

		protected override void Execute() {
			string text = this.SendCommand("UNSUBSCRIBE " + Quote(this.mailbox.EncodeName));
			this.CheckNo(text);
		}
	}
}
