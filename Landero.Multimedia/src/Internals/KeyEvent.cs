namespace Internals
{
	/// <summary>
	/// Sets the octave base of the channel to the octave times 12 (octave 5 gives 60).
	/// </summary>
	internal class KeyEvent : ScalableBase
	{
		private readonly int value;

		internal KeyEvent(int value)
			: base(0f)
		{
			this.value = value;
		}

		public int Octave()
		{
			return value;
		}
	}
}
