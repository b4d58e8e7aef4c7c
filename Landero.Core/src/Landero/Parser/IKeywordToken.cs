namespace Landero.Parser
{
	using Landero.Model;
	using Landero.Model.Phrase;

	/// <summary>
	/// キーワードの終端句
	/// </summary>
	public interface IKeywordToken : IToken
	{
		/// <summary>
		/// キーワードの種類を取得します。
		/// </summary>
		Keywords Keyword { get; }
	}
}
