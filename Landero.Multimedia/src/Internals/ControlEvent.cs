namespace Internals
{
	/// <summary>
	/// A raw channel message: the kind is the high nibble of the status byte (14 is pitch bend),
	/// the values are its two data bytes.
	/// </summary>
	internal class ControlEvent : ScalableBase
	{
		private readonly byte kind;
		private readonly int value1;
		private readonly int value2;

		internal ControlEvent(byte kind, int value1, int value2)
			: base(0f)
		{
			this.kind = kind;
			this.value1 = value1;
			this.value2 = value2;
		}

		public byte Kind()
		{
			return kind;
		}

		public int Value1()
		{
			return value1;
		}

		public int Value2()
		{
			return value2;
		}
	}
}
