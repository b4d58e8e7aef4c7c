/*
 * Subscribes to a mailbox by its quoted EncodeName; CheckNo sets NO when the server's final status
 * line starts with NO.
 */
using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// メールボックスを購読します (SUBSCRIBE)。
	/// </summary>
	internal class SubscribeCommand : ImapSessionBase {
		private readonly Mailbox mailbox;

		public SubscribeCommand(Mailbox mailbox) : base(false, true) {
			this.mailbox = mailbox;
		}

		protected override void Execute() {
			string text = this.SendCommand("SUBSCRIBE " + Quote(this.mailbox.EncodeName));
			this.CheckNo(text);
		}
	}
}
