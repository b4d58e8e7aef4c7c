namespace Internals
{
	/// <summary>
	/// Raises the octave base of the channel (or, inside a chord, of the chord) by 12.
	/// </summary>
	internal class OctaveUpEvent : ScalableBase
	{
		internal OctaveUpEvent()
			: base(0f)
		{
		}
	}
}
