namespace Landero.CoreLibrary
{
    /// <summary>
    /// Values are single bits that match ContentAlignment.
    /// </summary>
    [列挙体(typeof(System.Drawing.ContentAlignment))]
    /// <summary>
    /// 内容全体を表示するための、コントロールの内容の配置を定義します。
    /// </summary>
    public enum 配置enum
    {
        /// <summary>
        /// コンテンツは下中央に配置されています。
        /// </summary>
        下中央 = 512,
        /// <summary>
        /// コンテンツは左下に配置されています。
        /// </summary>
        左下 = 256,
        /// <summary>
        /// コンテンツは右下に配置されています。
        /// </summary>
        右下 = 1024,
        /// <summary>
        /// コンテンツは正中央に配置されています。
        /// </summary>
        中央 = 32,
        /// <summary>
        /// コンテンツは中央左に配置されています。
        /// </summary>
        左 = 16,
        /// <summary>
        /// コンテンツは中央右に配置されています。
        /// </summary>
        右 = 64,
        /// <summary>
        /// コンテンツは上中央に配置されています。
        /// </summary>
        上中央 = 2,
        /// <summary>
        /// コンテンツは左上に配置されています。
        /// </summary>
        左上 = 1,
        /// <summary>
        /// コンテンツは右上に配置されています。
        /// </summary>
        右上 = 4,
    }
}
