namespace Landero.TypeModel
{
	/// <summary>
	/// 引数照合の結果
	/// </summary>
	public enum PassedResult : int {
		///<summary>通す</summary>
		Passed=0,
		///<summary>引数の数は等しいが、総ての引数の型は等しく無い</summary>
		CountMatched=1,
		///<summary>引数の数と総ての引数の型は等しい</summary>
		CountPerfect=2,
		///<summary>通さず</summary>
		Mismatch=3,
		///<summary>引数の欠如</summary>
		Missing=4,
	 }
}
