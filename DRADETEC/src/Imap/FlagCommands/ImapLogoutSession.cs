/*
 * Sends whatever logon.Exit produces for the previous response, starting from null, and repeats
 * while Exit reports more to follow; a protocol error sets jf and stops.
 */
using DRADETEC.Net;
namespace Imap.FlagCommands {
	internal class ImapLogoutSession : ImapSessionBase {
		private IImapLogon logon;
		public ImapLogoutSession(IImapLogon logon, bool runAsync) : base(runAsync, false) {
			this.logon = logon;
		}
		protected override void Execute() {
			string response = null;
			string command;
			bool flag;
			do {
				flag = this.logon.Exit(response, out command);
				try {
					response = this.SendCommand(command);
				}
				catch (ImapProtocolException) {
					this.jf = true;
					return;
				}
				if (response == null) {
					this.jf = true;
					return;
				}
			}
			while (flag);
		}
	}
}
