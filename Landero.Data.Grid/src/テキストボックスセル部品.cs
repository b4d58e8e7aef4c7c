/*
 * Extends セル部品 for text-box cells, adding the typed cell reference that SetBaseObject fills and
 * the limit on input length.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// テキストボックスを使用する表示コントロールに値が表示されるセル
    /// </summary>
    [対応型(typeof(DataGridViewTextBoxCell))]
    [種類(DocUrl = "/data/grid/grid/textboxcell.htm")]
    public class テキストボックスセル部品 : セル部品
    {
        DataGridViewTextBoxCell baseDataGridViewTextBoxCell;

        public override void SetBaseObject(object baseObject)
        {
            base.SetBaseObject(baseObject);
            this.baseDataGridViewTextBoxCell = baseObject as DataGridViewTextBoxCell;
        }

        public int 最大文字数
        {
            // MaxInputLength limits only what the user types while editing; a longer 内容 set from
            // code is kept as it is.
            get { return this.baseDataGridViewTextBoxCell.MaxInputLength; }
            set { this.baseDataGridViewTextBoxCell.MaxInputLength = value; }
        }
    }
}
