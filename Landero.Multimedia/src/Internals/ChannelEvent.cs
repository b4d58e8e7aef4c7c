namespace Internals
{
	/// <summary>
	/// Moves the part to a MIDI channel, counted from 1 as written (10 is percussion).
	/// </summary>
	internal class ChannelEvent : ScalableBase
	{
		private readonly int value;

		internal ChannelEvent(int value)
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
