namespace Landero.WinControl
{
	/// <summary>
	/// 座標: a point given by its horizontal and vertical position (compiled scripts create it
	/// with two numbers and read 横 and 縦).
	/// </summary>
	[説明("横と縦の位置で表す座標です。")]
	[種類]
	public class 座標 : ILanderoClass
	{
		public 座標()
		{
		}

		public 座標(double 横, double 縦)
		{
			this.横 = 横;
			this.縦 = 縦;
		}

		[説明("横の位置")]
		public double 横 { get; set; }

		[説明("縦の位置")]
		public double 縦 { get; set; }
	}
}
