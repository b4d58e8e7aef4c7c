/*
 * Abstract one-character symbol token that also implements IOperator, passing its index on.
 */
namespace Landero.Model
{
    /// <summary>
    /// 演算子字句
    /// </summary>
    public abstract class 演算子字句 : 一文字記号字句, IOperator
    {
        protected 演算子字句(int index) : base(index)
        {
        }
    }
}
