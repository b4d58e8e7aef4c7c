/*
 * Mirrors DataGridViewTriState: あり is True, なし is False, 既定値 is NotSet.
 */
using System.Windows.Forms;

namespace Landero.Data
{
    /// <summary>
    /// 表部品で使用する三択の状態
    /// </summary>
    [列挙体(typeof(DataGridViewTriState))]
    public enum 表部品三択状態
    {
        なし = 2,
        あり = 1,
        既定値 = 0
    }
}
