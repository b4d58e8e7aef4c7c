namespace Landero.Model
{
    /// <summary>
    /// 乗除の段で読む演算子の字句に付ける印です。
    /// </summary>
    public interface IMultiDivideOperator : IMultiDivideRemainOperator
    {
    }
}
