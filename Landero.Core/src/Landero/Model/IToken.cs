namespace Landero.Model
{
    /// <summary>
    /// 字句 (解析の最小単位となる句) を表します。
    /// </summary>
    public interface IToken : IPhrase
    {
    }
}
