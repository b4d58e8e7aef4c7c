namespace Landero.Model
{
    /// <summary>
    /// 値を代入できる句 (変数、添字や序数詞で指した要素、関数形式の呼び出しなど) を表します。
    /// </summary>
    public interface IAssignablePhrase : IPhrase
    {
    }
}
