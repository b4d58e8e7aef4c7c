namespace Caching {
	/// <summary>
	/// The command queue a SessionState owns.
	/// </summary>
	internal class CommandQueue {
	}
}
