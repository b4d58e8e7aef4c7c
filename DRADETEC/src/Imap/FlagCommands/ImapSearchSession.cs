using System.Collections.Generic;
namespace Imap.FlagCommands {
	/// <summary>
	/// Session built with runAsync false and trackState true.
	/// </summary>
	internal class ImapSearchSession : ImapSessionBase {
		public ImapSearchSession() : base(false, true) {
		}
		private List<string> searchResults;
		/// <summary>
		/// CAPABILITY: keeps the capability words the server lists.
		/// </summary>
		protected override void Execute() {
			this.searchResults = new List<string>();
			string text = this.SendCommand("CAPABILITY");
			this.jf = (this.jf || text == null);
			foreach (string line in text.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries)) {
				if (line.StartsWith("* CAPABILITY ")) {
					this.searchResults.AddRange(line.Substring(13).Split(' '));
				}
			}
		}
		/// <summary>
		/// Supported when the command needs no capability or the server listed it.
		/// </summary>
		public CommandSupport CheckSupport(ImapSessionBase command) {
			if (command.CapabilityName == null || this.searchResults.Exists(c => c.Equals(command.CapabilityName, System.StringComparison.OrdinalIgnoreCase))) {
				return CommandSupport.Supported;
			}
			return CommandSupport.NotSupported;
		}
	}
}
