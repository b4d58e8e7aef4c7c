namespace Landero.Model
{
    /// <summary>
    /// 加減の演算子の字句に付ける印です。
    /// </summary>
    public interface IPlusMinusOperator : IOperator
    {
    }
}
