namespace Landero.Model
{
    /// <summary>
    /// 種類を決めない「変数」を種類の位置に書いた字句です。
    /// </summary>
    public class 変数型字句 : TerminalToken
    {
        /// <summary>
        /// The text is the spelling TokenMatcher registers for this token.
        /// </summary>
        public 変数型字句() : base(Resources.StringTable.GetString633())
        {
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.変数型字句; }
        }
    }
}
