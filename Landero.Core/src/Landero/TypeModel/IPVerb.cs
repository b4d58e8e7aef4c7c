namespace Landero.TypeModel
{
	using Landero.Parser;

	/// <summary>
	/// 動詞インスタンスを表す型をする組みメソッドを持つ型で実装されます。
	/// </summary>
	public interface IPVerb
	{
		/// <summary>
		/// 得られた単語のうち、これらの単語の内どれが最後に格納されている必要があるか。
		/// </summary>
		string[] Verbs
		{ get; }
		/// <summary>
		/// 名前解決時に接尾辞を省略しない
		/// </summary>
		bool NotCutSuffix
		{ get; }

	}
}
