namespace Landero.Parser
{
	/// <summary>
	/// 演算子の種類を表します。
	/// </summary>
	public enum CompareTypes
	{
		/// <summary>
		/// 指定がありません。
		/// </summary>
		None,
		/// <summary>
		/// 等しい
		/// </summary>
		Equal,
		/// <summary>
		/// 否定
		/// </summary>
		Not,
		/// <summary>
		/// 等しくない
		/// </summary>
		NotEqual,
		/// <summary>
		/// よりおおきい
		/// </summary>
		LargerThan,
		/// <summary>
		/// 以上
		/// </summary>
		LargerEqual,
		/// <summary>
		/// よりちいさい
		/// </summary>
		SmallerThan,
		/// <summary>
		/// 以下
		/// </summary>
		SmallEqual,
		/// <summary>
		/// かつ
		/// </summary>
		And,
		/// <summary>
		/// または
		/// </summary>
		Or
	}
}
namespace Landero
{
	/// <summary>
	/// キーワードの種類を表します。
	/// </summary>
	/// <remarks>
	/// Declared in Landero so that the parser (Landero.Parser) and the rules that register the
	/// keywords (App.Delegates, Rules, Converters, KeywordRules) name the same enum. The members
	/// after 宣言 are the ones the ScriptParser and TokenMatcher use besides these; 手順宣言 is the
	/// name they give to 手順冒頭.
	/// </remarks>
	public enum Keywords
	{
		手順冒頭,
		は助詞,
		とは,
		という名前空間,
		という属性,
		予約語,
		もの,
		である,
		その他の場合,
		とする,
		分岐,
		分岐終わり,
		によって分岐,
		について分岐,
		の場合,
		もし文予約語,
		もし,
		もし終わり,
		例外監視,
		発生した場合,
		監視終わり,
		抽象的,
		実装なし,
		単一種類,
		修飾子,
		他で,
		他なら,
		なら,
		でなければ,
		のいずれか,
		のどちらか,
		のどれか,
		繰り返す,
		それぞれ繰り返す,
		繰り返し終わり,
		のすべての,
		番目,
		作る,
		利用,
		持つ,
		継承,
		実装,
		返す,
		抜ける,
		宣言,
		時の手順,
		にする,
		すべて,
		他でもし,
		そして,
		であり,
		構造体,
		配列,
		配列形,
		ネット型,
		固定長配列,
		多次元配列,
		可変長配列,
		手順宣言 = 手順冒頭
	}
}
