/*
 * Extends 列部品 for text-box columns; SetBaseObject substitutes a new DataGridViewTextBoxColumn for
 * null before storing it.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// テキストボックスを使用するテキストボックス列部品
    /// </summary>
    [対応型(typeof(DataGridViewTextBoxColumn))]
    [種類(DocUrl = "/data/grid/grid/textboxcolumn.htm")]
    public class テキストボックス列部品 : 列部品
    {
        DataGridViewTextBoxColumn baseTextBoxColumn;

        public override void SetBaseObject(object baseObject)
        {
            if (baseObject == null) baseObject = new DataGridViewTextBoxColumn();

            base.SetBaseObject(baseObject);
            this.baseTextBoxColumn = baseObject as DataGridViewTextBoxColumn;
        }

        public int 最大文字数
        {
            // At column level the limit goes to the cell template and to the cells already in the
            // column.
            get { return this.baseTextBoxColumn.MaxInputLength; }
            set { this.baseTextBoxColumn.MaxInputLength = value; }
        }
    }
}
