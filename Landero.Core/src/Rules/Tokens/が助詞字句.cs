/*
 * A particle token for が whose phrase type is が助詞, whatever text it was made from.
 */
namespace Landero.Model
{
    /// <summary>
    /// 助詞「が」の字句です。「AがBなら」の条件や主語を示します。
    /// </summary>
    public class が助詞字句 : 助詞字句
    {
        internal が助詞字句(string value) : base(value)
        {
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.が助詞; }
        }
    }
}
