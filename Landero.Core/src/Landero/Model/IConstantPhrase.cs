namespace Landero.Model
{
    /// <summary>
    /// 書かれた時点で値の決まる定数の句を表します。
    /// </summary>
    public interface IConstantPhrase : IExpressionPhrase
    {
    }
}
