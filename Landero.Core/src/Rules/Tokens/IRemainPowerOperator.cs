namespace Landero.Model
{
    /// <summary>
    /// 剰余・冪乗の演算子の字句に付ける印です。
    /// </summary>
    public interface IRemainPowerOperator : IOperator
    {
    }
}
