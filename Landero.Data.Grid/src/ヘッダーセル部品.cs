/*
 * Wraps a grid header cell; the constructor that takes a cell stores it directly in baseObject.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// 表部品の見出し用のセル
    /// </summary>
    [対応型(typeof(DataGridViewHeaderCell))]
    public class ヘッダーセル部品 : セル部品
    {
        public ヘッダーセル部品()
        {
        }

        public ヘッダーセル部品(DataGridViewHeaderCell baseObject)
        {
            this.baseObject = baseObject;
        }
    }
}
