namespace Landero.CoreLibrary
{
    /// <summary>
    /// ダイアログを表します。
    /// </summary>
    public interface ILanderoDialog
    {
        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <returns>表示の結果</returns>
        bool 表示();

        /// <summary>
        /// ダイアログの結果を取得します。
        /// </summary>
        string 結果 { get; }
    }
}
