namespace Landero.Model
{
    /// <summary>
    /// 一文字の記号からなる字句に付ける印です。
    /// </summary>
    public interface ISymbolToken : IToken
    {
    }
}
