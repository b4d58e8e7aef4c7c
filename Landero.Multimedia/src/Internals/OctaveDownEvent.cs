namespace Internals
{
	/// <summary>
	/// Lowers the octave base of the channel (or, inside a chord, of the chord) by 12.
	/// </summary>
	internal class OctaveDownEvent : ScalableBase
	{
		internal OctaveDownEvent()
			: base(0f)
		{
		}
	}
}
