/*
 * Fixes the element type to ILanderoValue, so each element can hold any script value.
 */
namespace Landero.CoreLibrary
{
	/// <summary>
	/// 大きさを変えられない配列です。要素はスクリプトの値です。
	/// </summary>
	[種類(ClassLoadMode.Type)]
	public class 固定長配列 : 固定長配列<ILanderoValue>
	{
		public 固定長配列(int length) : base(length)
		{
		}
	}
}
