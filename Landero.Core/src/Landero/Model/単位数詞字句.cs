/*
 * Marks a particle token as a unit counter word through both its TokenKind attribute and its
 * PhraseType override.
 */
namespace Landero.Model
{
    /// <summary>
    /// 数の後に付いて助詞のように働く単位の語 (単位数詞) の字句です。後に主要な助詞が続くと、一つの助詞字句にまとめられます。
    /// </summary>
    [TokenKind(PhraseTypes.単位数詞字句)]
    public class 単位数詞字句 : 助詞字句
    {
        internal 単位数詞字句(string value)
            : base(value)
        {
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.単位数詞字句; }
        }
    }
}
