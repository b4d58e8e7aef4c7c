namespace Landero.Model
{
    /// <summary>
    /// 空白やコメントのように、文の意味に関わらない字句を表します。
    /// </summary>
    public interface ISpaceRemarkToken : IToken
    {
    }
}
