/*
 * A particle token that keeps its text through the base class and reports the 連用助詞 phrase kind.
 */
namespace Landero.Model
{
    /// <summary>
    /// 連用助詞の字句です。
    /// </summary>
    public class 連用助詞字句 : 助詞字句
    {
        internal 連用助詞字句(string value) : base(value)
        {
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.連用助詞; }
        }
    }
}
