/*
 * A verb token that passes its text and verb word to 動詞字句 unchanged and differs only in reporting
 * IsNegative as true.
 */
namespace Landero.Model
{
    using Landero.TypeModel;

    /// <summary>
    /// 動詞の否定形 (「〜しない」) の字句です。
    /// </summary>
    public class 動詞否定形字句 : 動詞字句
    {
        internal 動詞否定形字句(string value, 動詞語 verb) : base(value, verb)
        {
        }

        /// <summary>否定の形です。</summary>
        public override bool IsNegative
        {
            get { return true; }
        }
    }
}
