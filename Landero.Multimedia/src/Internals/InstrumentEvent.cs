namespace Internals
{
	/// <summary>
	/// Program change; the number is counted from 1 as written, the player sends it less one.
	/// </summary>
	internal class InstrumentEvent : ScalableBase
	{
		private readonly int value;

		internal InstrumentEvent(int value)
			: base(0f)
		{
			this.value = value;
		}

		public int Number()
		{
			return value;
		}
	}
}
