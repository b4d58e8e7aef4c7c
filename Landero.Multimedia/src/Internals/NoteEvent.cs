namespace Internals
{
	using Landero.Multimedia.Melody;

	/// <summary>
	/// A note. The note number is the pitch class of the name (0 for the first name of a group)
	/// moved by the accidental; the player adds the key signature and the octave base.
	/// </summary>
	internal class NoteEvent : ScalableBase
	{
		private readonly int noteNumber;
		private readonly 臨時記号 accidental;

		internal NoteEvent(int noteNumber, 臨時記号 accidental, float duration)
			: base(duration)
		{
			this.noteNumber = noteNumber;
			this.accidental = accidental;
		}

		public int NoteNumber()
		{
			return noteNumber;
		}

		public 臨時記号 Accidental()
		{
			return accidental;
		}
	}
}
