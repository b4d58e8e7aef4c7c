namespace Landero.CoreLibrary
{
    /// <summary>
    /// Members have no explicit values, so they follow declaration order from 0.
    /// </summary>
    [列挙体(typeof(System.Windows.Forms.FlatStyle))]
    /// <summary>
    /// コントロールの外観を定義します。
    /// </summary>
    public enum フラットスタイルenum
    {
        /// <summary>
        /// Flat スタイルを使用して、コントロールがデザインされています。
        /// </summary>
        フラット,
        /// <summary>
        /// Popup スタイルを使用して、コントロールがデザインされています。
        /// </summary>
        ポップアップ,
        /// <summary>
        /// 標準ボタンスタイルを使用して、コントロールがデザインされています。
        /// </summary>
        ボタン,
        /// <summary>
        /// 標準スタイルを使用して、コントロールがデザインされています。
        /// </summary>
        標準,
    }
}
