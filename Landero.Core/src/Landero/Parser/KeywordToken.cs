namespace Landero.Parser
{
	using Landero.Model;
	using Landero.Model.Phrase;

	/// <summary>
	/// キーワードの終端字句を表します。
	/// </summary>
	public class KeywordToken : TerminalToken, IKeywordToken
	{
		/// <summary>
		/// Fixed at construction; Match(Keywords) and Keyword both read it.
		/// </summary>
		Keywords type;
		#region コンストラクタ
		/// <summary>
		/// キーワード句クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="value">キーワード文字列。</param>
		/// <param name="keywordType">キーワードの種類。</param>
		public KeywordToken(string value, Keywords keywordType) : base(value)
		{
			this.type = keywordType;
		}
		#endregion

		/// <summary>
		/// 指定した種類のキーワードであるかを判定します。
		/// </summary>
		/// <param name="keyword">キーワードの種類。</param>
		/// <returns>指定したキーワードと一致する場合は true、　一致しない場合は false。</returns>
		public bool Match(Keywords keyword)
		{
			// Compares only the keyword kind, so two tokens with different spellings but the same
			// kind match.
			return this.type == keyword;
		}
		#region プロパティ

		/// <summary>
		/// キーワードの種類を取得します。
		/// </summary>
		public Keywords Keyword
		{
			get { return this.type; }
		}
		/// <summary>
		/// 句の種類を取得します。
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.KeywordToken; }
		}
		#endregion
	}
}
