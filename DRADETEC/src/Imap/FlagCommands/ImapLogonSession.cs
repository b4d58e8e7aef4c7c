/*
 * Runs an authentication exchange driven by logon: Connection turns the last server text, starting
 * with initialResponse, into the next line to send and the text to log in its place. After the
 * first send, later lines go untagged as continuations. The loop ends when Connection declines,
 * and logon.Logon then decides success; otherwise, or on missing text or a protocol error, jf is
 * set.
 */
using System;
using DRADETEC.Net;
namespace Imap.FlagCommands {
	internal partial class ImapLogonSession : ImapSessionBase {
		private readonly string initialResponse;
		private readonly IImapLogon logon;
		public ImapLogonSession(IImapLogon logon, string initialResponse) : base(false, true) {
			this.logon = logon;
			this.initialResponse = initialResponse;
			this.responseMatcher = (ImapLogonSession.PredicateCache.cachedPredicate ?? (ImapLogonSession.PredicateCache.cachedPredicate = new Predicate<string>(ImapLogonSession.PredicateCache.Instance.zj)));
		}
		protected override void Execute() {
			string text = this.initialResponse;
			while (true) {
				if (text == null) {
					this.jf = true;
					return;
				}
				string text2;
				string password2;
				if (this.logon.Connection(text, out text2, out password2)) {
					try {
						text = this.SendCommand(text2, password2);
					}
					catch (ImapProtocolException) {
						this.jf = true;
						break;
					}
					if (this.jf) {
						return;
					}
				}
				else {
					if (this.logon.Logon) {
						break;
					}
					this.jf = true;
					return;
				}
				this.tagless = true;
			}
		}
		[Serializable]
		private sealed partial class PredicateCache {
			public static Predicate<string> cachedPredicate;
			public static readonly ImapLogonSession.PredicateCache Instance = new ImapLogonSession.PredicateCache();
		}
	}
}
