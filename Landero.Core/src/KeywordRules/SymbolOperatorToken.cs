namespace KeywordRules
{
    using Landero.Model;

    /// <summary>
    /// 比較を表す語として助詞の表から作られる字句です。
    /// </summary>
    internal class SymbolOperatorToken : 助詞字句
    {
        /// <summary>
        /// The text is the spelling TokenMatcher registers for this token.
        /// </summary>
        public SymbolOperatorToken() : base(Resources.StringTable.GetString143())
        {
        }
    }
}
