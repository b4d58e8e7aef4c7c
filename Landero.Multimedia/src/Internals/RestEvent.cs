namespace Internals
{
	/// <summary>
	/// A rest: nothing sounds for its duration.
	/// </summary>
	internal class RestEvent : ScalableBase
	{
		internal RestEvent(float duration)
			: base(duration)
		{
		}
	}
}
