namespace Landero.CoreLibrary
{
    /// <summary>
    /// Values follow declaration order, starting with なし at 0.
    /// </summary>
    [列挙体]
    /// <summary>
    /// メニュー項目の部品名を定義します。
    /// </summary>
    public enum メニュー項目部品名 : int
    {
        /// <summary>
        /// 何も描画しません。
        /// </summary>
        なし,

        /// <summary>
        /// メニュー項目を描画します。
        /// </summary>
        メニュー項目,

        /// <summary>
        /// 項目を描画します。
        /// </summary>
        項目,

        /// <summary>
        /// 区切り線を描画します。
        /// </summary>
        区切り線,

        /// <summary>
        /// アプリケーション作業スペースの境界線を描画します。
        /// </summary>
        境界線,

        /// <summary>
        /// メニューの区切り線を描画します。
        /// </summary>
        区切り線部品

    }
}
