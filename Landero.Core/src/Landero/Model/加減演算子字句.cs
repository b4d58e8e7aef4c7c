/*
 * Abstract operator token that also implements AccessSymbolToken and passes its index to the
 * operator base.
 */
namespace Landero.Model
{
    /// <summary>
    /// 加減演算子字句
    /// </summary>
    public abstract class 加減演算子字句 : 演算子字句, KeywordRules.AccessSymbolToken
    {
        protected 加減演算子字句(int index) : base(index)
        {
        }
    }
}
