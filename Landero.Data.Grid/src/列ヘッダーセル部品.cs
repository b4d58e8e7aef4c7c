/*
 * Pairs DataGridViewColumnHeaderCell with a header-cell wrapper type that declares nothing beyond
 * an empty constructor.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// 表部品の列見出し用のセル
    /// </summary>
    [対応型(typeof(DataGridViewColumnHeaderCell))]
    public class 列ヘッダーセル部品 : ヘッダーセル部品
    {
        public 列ヘッダーセル部品()
        {
        }
    }
}
