namespace Internals
{
	/// <summary>
	/// Notes sounded together for the chord's duration; octave changes among them move the notes
	/// after them.
	/// </summary>
	internal class ChordEvent : ScalableBase
	{
		private readonly ScalableBase[] notes;

		internal ChordEvent(ScalableBase[] notes, float duration)
			: base(duration)
		{
			this.notes = notes;
		}

		public ScalableBase[] Notes()
		{
			return notes;
		}
	}
}
