using DRADETEC.Net;
using Imap.FlagCommands;
namespace Caching {
	/// <summary>
	/// Session state that owns its own CommandQueue.
	/// </summary>
	internal class SessionState {
		public SessionState() {
			this.queue = new CommandQueue();
		}
		private CommandQueue queue;
		public bool IsReady;
		/// <summary>
		/// The session that selects the mailbox, to run before a command on its messages.
		/// </summary>
		public ImapSessionBase HaveMailbox(Mailbox mailbox) {
			return new ImapSelectSession(mailbox);
		}
	}
}
