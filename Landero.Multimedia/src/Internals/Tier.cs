namespace Internals
{
	/// <summary>
	/// The kind of a bracket. The bracket tables hold two characters per kind, in this order, so
	/// a bracket at table index i is of kind i / 2 (see BracketTypeConverter).
	/// </summary>
	internal enum Tier
	{
		Starting,
		Stopping,
		Paused,
		Halted,
		Running
	}
}
