/*
 * Fixes the element type to ILanderoValue, so each cell can hold any script value.
 */
namespace Landero.CoreLibrary
{
	/// <summary>
	/// 2つ以上の順序を持ち、大きさを変更できない配列です。要素はスクリプトの値です。
	/// </summary>
	[種類(ClassLoadMode.Type)]
	public class 多次元配列 : 多次元配列<ILanderoValue>
	{
		public 多次元配列(int[] lengths) : base(lengths)
		{
		}
	}
}
