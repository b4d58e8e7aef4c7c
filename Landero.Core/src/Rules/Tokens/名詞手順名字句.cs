/*
 * A verb token for a noun procedure name that adds nothing to 動詞字句.
 */
namespace Landero.Model
{
    using Landero.TypeModel;

    /// <summary>
    /// 名詞手順の名前の字句です。
    /// </summary>
    public class 名詞手順名字句 : 動詞字句
    {
        internal 名詞手順名字句(string value, 動詞語 verb) : base(value, verb)
        {
        }
    }
}
