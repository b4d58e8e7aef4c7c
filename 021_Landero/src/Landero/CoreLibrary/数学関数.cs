namespace Landero.CoreLibrary
{
	/// <summary>
	/// 数の計算の手順のうち、コンパイルしたプログラムが値そのものを渡して呼ぶものです。
	/// </summary>
	[種類]
	public class 数学関数 : ILanderoGlobalClass
	{
		/// <summary>数値を 1 増やします。整数は整数のまま増えます。</summary>
		[動詞("増やす", よみ = "ふやす")]
		public void 増やす([を] ref 数値 値)
		{
			値 = NumberArithmetic.Calc(値, OperatorTypes.Plus, new 整数(1));
		}
	}
}
