/*
 * Sends NOOP as a tagged command, keeping any jf already set.
 */
namespace Imap.FlagCommands {
	internal class ImapNoopSession : ImapSessionBase {
		public ImapNoopSession() : base(true, false) {
		}
		protected override void Execute() {
			string text = this.SendCommand("NOOP ");
			this.jf = (this.jf || text == null);
		}
	}
}
