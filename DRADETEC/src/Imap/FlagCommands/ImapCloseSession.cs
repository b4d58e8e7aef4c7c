/*
 * Sends CLOSE as a tagged command; a jf already set stays set.
 */
namespace Imap.FlagCommands {
	internal class ImapCloseSession : ImapSessionBase {
		public ImapCloseSession() : base(false, false) {
		}
		protected override void Execute() {
			string text = this.SendCommand("CLOSE ");
			this.jf = (this.jf || text == null);
		}
	}
}
