using System.Collections.Generic;
namespace Imap.FlagCommands {
	/// <summary>
	/// Session built with runAsync false and trackState true.
	/// </summary>
	internal class ImapSearchSession : ImapSessionBase {
		public ImapSearchSession() : base(false, true) {
		}
		private List<string> searchResults;
	}
}
