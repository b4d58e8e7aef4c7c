namespace Landero
{
	/// <summary>
	/// A position counted from 1 with the measure word 「列」 (「3列目」), the argument of the indexers
	/// that take it.
	/// </summary>
	[種類(ClassLoadMode.Internal)]
	[非表示]
	public class 列目 : ILanderoClass
	{
		/// <summary>The position, 1 for the first.</summary>
		public readonly int Index;

		internal 列目(int index)
		{
			this.Index = index;
		}
	}
}
