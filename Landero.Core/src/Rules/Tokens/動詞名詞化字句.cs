namespace Landero.Model
{
    using Landero.TypeModel;

    /// <summary>
    /// 動詞を名詞にした形 (「〜したもの」) の字句です。
    /// </summary>
    public class 動詞名詞化字句 : 動詞字句
    {
        internal 動詞名詞化字句(string value, 動詞語 verb) : base(value, verb)
        {
        }
    }
}
