namespace Landero.Model
{
    /// <summary>
    /// 演算子の字句に付ける印です。
    /// </summary>
    public interface IOperator : IToken
    {
    }
}
