namespace Imap.FlagCommands {
	internal partial class ImapLogonSession {
		private sealed partial class PredicateCache {
			/// <summary>
			/// A continuation request ("+ ...") ends a read during AUTHENTICATE, although it
			/// carries no tag.
			/// </summary>
			internal bool zj(string text) {
				return text.StartsWith("+");
			}
		}
	}
}
