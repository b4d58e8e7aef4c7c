using System.Collections.Generic;
namespace Imap.FlagCommands {
	/// <summary>
	/// Session built with runAsync false and trackState true.
	/// </summary>
	internal class ImapFetchSession : ImapSessionBase {
		public ImapFetchSession() : base(false, true) {
		}
		private List<string> fetchResults;
		internal override string CapabilityName {
			get {
				return "STARTTLS";
			}
		}
		/// <summary>
		/// STARTTLS: asks the server to begin TLS; the connection is switched by the caller.
		/// </summary>
		protected override void Execute() {
			string text = this.SendCommand("STARTTLS");
			this.jf = (this.jf || text == null);
		}
	}
}
