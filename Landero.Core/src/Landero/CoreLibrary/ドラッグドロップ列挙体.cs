using System;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// A flag set mirroring DragDropEffects; スクロール is the sign bit, so it needs an unchecked cast.
    /// </summary>
    [列挙体(typeof(System.Windows.Forms.DragDropEffects))]
    [Flags]
    public enum ドラッグドロップ列挙体 : int
    {
        /// <summary>
        /// ドロップは許可されません。
        /// </summary>
        なし = 0x0,
        /// <summary>
        /// ドロップ先はドラッグされたデータをコピーできます。
        /// </summary>
        コピー = 0x1,
        /// <summary>
        /// ドロップすると、ドラッグ アンド ドロップ操作のソースにドラッグされたデータへのリンクを作成できます。
        /// </summary>
        ショートカット = 0x4,
        /// <summary>
        /// ドロップ先はドラッグされたデータを移動できます。
        /// </summary>
        移動 = 0x2,
        /// <summary>
        /// ドラッグされたデータがドロップされると、ドロップ先はスクロールを開始します。
        /// </summary>
        スクロール = unchecked((int)0x80000000),
        /// <summary>
        /// ドロップ先はドラッグされたデータをコピーまたは移動でき、スクロールを開始します (Copy | Move | Scroll と等価)。
        /// </summary>
        すべて = unchecked((int)(0x80000000 | 0x1 | 0x2)),
    }
}
