/*
 * Sends LSUB for all subscribed mailboxes and keeps each non-empty response line as
 * SubscribedNames, including the closing status line with its tag removed; SubscribedNames is null
 * until Execute runs.
 */
using System;
namespace Imap.FlagCommands {
	internal class ImapSubscribedListSession : ImapSessionBase {
		private string[] subscribedNames;
		public string[] SubscribedNames {
			get {
				return this.subscribedNames;
			}
			private set {
				this.subscribedNames = value;
			}
		}
		public ImapSubscribedListSession() : base(false, true) {
			this.SubscribedNames = null;
		}
		protected override void Execute() {
			string text = this.SendCommand("LSUB \"\" *");
			this.jf = (this.jf || text == null);
			if (text != null) {
				this.SubscribedNames = text.Split(new string[]{
					"\r\n"
				}, StringSplitOptions.RemoveEmptyEntries);
				return;
			}
			this.SubscribedNames = new string[0];
		}
	}
}
