/*
 * Sends LIST for every mailbox, or with an empty pattern when delimiterOnly is set, which under
 * IMAP asks only for the hierarchy delimiter. Each non-empty response line is kept in Names,
 * including the closing status line with its tag removed.
 */
using System;
namespace Imap.FlagCommands {
	internal class ImapListSession : ImapSessionBase {
		private string[] names;
		private bool delimiterOnly;
		public string[] Names {
			get {
				return this.names;
			}
			private set {
				this.names = value;
			}
		}
		public ImapListSession(bool delimiterOnly) : base(false, true) {
			this.Names = null;
			this.delimiterOnly = delimiterOnly;
		}
		protected override void Execute() {
			string text;
			if (this.delimiterOnly) {
				text = this.SendCommand("LIST \"\" \"\"");
			}
			else {
				text = this.SendCommand("LIST \"\" *");
			}
			this.jf = (this.jf || text == null);
			if (text != null) {
				this.Names = text.Split(new string[]{
					"\r\n"
				}, StringSplitOptions.RemoveEmptyEntries);
				return;
			}
			this.Names = new string[0];
		}
	}
}
