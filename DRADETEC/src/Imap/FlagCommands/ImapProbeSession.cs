/*
 * Writes nothing and reads one response, since SendCommand skips writing for a null command, and
 * keeps it as ProbeResult; a protocol error sets jf.
 */
using Mail.Transport;
using DRADETEC.Net;
namespace Imap.FlagCommands {
	internal class ImapProbeSession : ImapSessionBase, IProbeResult {
		private string response;
		public string ProbeResult {
			get {
				return this.response;
			}
		}
		public ImapProbeSession() : base(false, false) {
		}
		protected override void Execute() {
			try {
				this.response = this.SendCommand(null, null);
			}
			catch (ImapProtocolException) {
				this.jf = true;
				return;
			}
			this.jf = (this.response == null);
		}
	}
}
