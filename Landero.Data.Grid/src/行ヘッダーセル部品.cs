/*
 * Pairs DataGridViewRowHeaderCell with a header-cell wrapper type that declares nothing beyond an
 * empty constructor.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// 表部品の行見出し用のセル
    /// </summary>
    [対応型(typeof(DataGridViewRowHeaderCell))]
    public class 行ヘッダーセル部品 : ヘッダーセル部品
    {
        public 行ヘッダーセル部品()
        {
        }
    }
}
