namespace Landero.Model
{
    /// <summary>
    /// 乗算・除算・除余算の演算子の字句に付ける印です。
    /// </summary>
    public interface IMultiDivideRemainOperator : IOperator
    {
    }
}
