namespace Landero.CoreLibrary
{
    /// <summary>
    /// Only none and single line are declared.
    /// </summary>
    [列挙体(typeof(System.Windows.Forms.BorderStyle))]
    /// <summary>
    /// コントロールの境界線を定義します。
    /// </summary>
    public enum 枠enum
    {
        /// <summary>
        /// 境界線がない。
        /// </summary>
        なし,
        /// <summary>
        /// 単一線の境界線。
        /// </summary>
        線,
    }
}
