namespace Landero.CoreLibrary
{
    /// <summary>
    /// Explicit values match HorizontalAlignment.
    /// </summary>
    [列挙体(typeof(System.Windows.Forms.HorizontalAlignment))]
    /// <summary>
    /// コントロールのテキストまたは画像の横方向の配置を定義します。
    /// </summary>
    public enum 縦配置enum
    {
        /// <summary>
        /// テキストまたは画像は水平位置の中央に配置されます。
        /// </summary>
        中央 = 2,
        /// <summary>
        /// テキストまたは画像は、コントロールの左端に配置されます。
        /// </summary>
        左 = 0,
        /// <summary>
        /// テキストまたは画像は、コントロールの右端に配置されます。
        /// </summary>
        右 = 1,
    }
}
