namespace Landero.Model
{
    using Landero.TypeModel;

    /// <summary>
    /// 動詞の過去形 (「〜した」) の字句です。
    /// </summary>
    public class 動詞過去形字句 : 動詞字句
    {
        internal 動詞過去形字句(string value, 動詞語 verb) : base(value, verb)
        {
        }
    }
}
