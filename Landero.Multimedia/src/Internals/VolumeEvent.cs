namespace Internals
{
	/// <summary>
	/// Sets the velocity of the following notes of the channel.
	/// </summary>
	internal class VolumeEvent : ScalableBase
	{
		private readonly byte value;

		internal VolumeEvent(byte value)
			: base(0f)
		{
			this.value = value;
		}

		public byte Value()
		{
			return value;
		}
	}
}
