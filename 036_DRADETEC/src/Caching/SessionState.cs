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
	}
}
