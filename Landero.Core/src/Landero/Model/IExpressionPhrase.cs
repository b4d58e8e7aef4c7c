namespace Landero.Model
{
    /// <summary>
    /// 値を持つ式となる句を表します。
    /// </summary>
    public interface IExpressionPhrase : IPhrase
    {
    }
}
