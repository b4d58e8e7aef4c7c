namespace Landero.Model
{
    /// <summary>
    /// 字句そのものが値となるリテラルの句を表します。
    /// </summary>
    public interface ILiteralPhrase : IPhrase
    {
    }
}
