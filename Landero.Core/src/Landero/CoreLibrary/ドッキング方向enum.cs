namespace Landero.CoreLibrary
{
    /// <summary>
    /// Values mirror DockStyle, so the two convert with a plain cast.
    /// </summary>
    [列挙体(typeof(System.Windows.Forms.DockStyle))]
    /// <summary>
    /// ドッキング方向を定義します。
    /// </summary>
    public enum ドッキング方向enum
    {
        /// <summary>
        /// 下側にドッキングされます。
        /// </summary>
        下 = System.Windows.Forms.DockStyle.Bottom,
        /// <summary>
        /// 上側にドッキングされます。
        /// </summary>
        上 = System.Windows.Forms.DockStyle.Top,
        /// <summary>
        /// 右側にドッキングされます。
        /// </summary>
        右 = System.Windows.Forms.DockStyle.Right,
        /// <summary>
        /// 左側にドッキングされます。
        /// </summary>
        左 = System.Windows.Forms.DockStyle.Left,
        /// <summary>
        /// フォーム全体にドッキングされます。
        /// </summary>
        全体 = System.Windows.Forms.DockStyle.Fill,
        /// <summary>
        /// どの端にもドッキングされません。
        /// </summary>
        なし = System.Windows.Forms.DockStyle.None,
    }
}
