/*
 * Holds a numeric procedure that compiled programs call with the value passed by reference.
 */
namespace Landero.CoreLibrary
{
	/// <summary>
	/// 数の計算の手順のうち、コンパイルしたプログラムが値そのものを渡して呼ぶものです。
	/// </summary>
	[種類]
	public class 数学関数 : ILanderoGlobalClass
	{
		/// <summary>数値を 1 増やします。値はその種類のまま増えます (1 も同じ種類で足すので、浮動小数は浮動小数のまま、短整数は短整数のままです)。</summary>
		[動詞("増やす", よみ = "ふやす")]
		public void 増やす([を] ref 数値 値)
		{
			// The ref argument is reassigned to the new 数値 returned by Calc, because number
			// objects are never changed.
			値 = NumberArithmetic.Calc(値, OperatorTypes.Plus, 値 is 浮動小数 ? new 浮動小数(1) : 値 is 短整数 ? new 短整数(1) : (数値)new 整数(1));
		}
	}
}
