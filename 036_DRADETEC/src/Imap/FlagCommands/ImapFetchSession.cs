using System.Collections.Generic;
namespace Imap.FlagCommands {
	/// <summary>
	/// Session built with runAsync false and trackState true.
	/// </summary>
	internal class ImapFetchSession : ImapSessionBase {
		public ImapFetchSession() : base(false, true) {
		}
		private List<string> fetchResults;
	}
}
