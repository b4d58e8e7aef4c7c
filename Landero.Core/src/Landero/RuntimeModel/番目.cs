namespace Landero
{
	/// <summary>
	/// A position counted from 1 with the measure word 「番」 (「3番目」), the argument of the indexers
	/// that take it.
	/// </summary>
	[種類(ClassLoadMode.Internal)]
	[非表示]
	public class 番目 : ILanderoClass
	{
		/// <summary>The position, 1 for the first.</summary>
		public readonly int Index;

		internal 番目(int index)
		{
			this.Index = index;
		}
	}
}
