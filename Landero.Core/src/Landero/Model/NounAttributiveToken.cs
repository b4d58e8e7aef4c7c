/*
 * Defines the token returned when an attributive の modifying a noun is read; its text is always
 * the single character の.
 */
namespace Landero.Model
{
    /// <summary>
    /// 名詞を修飾するような「の」の字句を読み取られた時に返されます。
    /// </summary>
    public class の連体詞字句 : Token
    {
        internal の連体詞字句()
        {

        }

        /// <summary>
        /// 「の」を表す文字列を取得します。
        /// </summary>
        public override string Text
        {
            get { return "の"; }
        }

        /// <inheritdoc />
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.NounAttributiveToken; }
        }

        /// <returns>字句の文字列と型名。</returns>
        public override string ToString()
        {
            // Gives the text followed by the runtime type name in parentheses, e.g. の(の連体詞字句).
            return string.Format("{0}({1})", Text, GetType().Name);
        }
    }
}
