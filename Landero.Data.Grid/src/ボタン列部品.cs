/*
 * Extends 列部品 for button columns. SetBaseObject substitutes a new DataGridViewButtonColumn for
 * null and keeps it as a typed reference for the two button properties.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    ///  ボタン列部品
    /// </summary>
    [対応型(typeof(DataGridViewButtonColumn))]
    [種類(DocUrl = "/data/grid/grid/buttoncolumn.htm")]
    public class ボタン列部品 : 列部品
    {
        DataGridViewButtonColumn baseDataGridViewButtonColumn;

        public override void SetBaseObject(object baseObject)
        {
            if (baseObject == null) baseObject = new DataGridViewButtonColumn();

            base.SetBaseObject(baseObject);
            this.baseDataGridViewButtonColumn = baseObject as DataGridViewButtonColumn;
        }

        /// <summary>
        /// ボタン名を取得または設定
        /// </summary>
        public string ボタン名
        {
            get { return this.baseDataGridViewButtonColumn.Text; }
            set { this.baseDataGridViewButtonColumn.Text = value; }
        }

        /// <summary>
        /// この列の全てのセルに、1つの値を設定するかどうかを示す値を取得または設定
        /// </summary>
        public bool 見出し統一
        {
            // When true, every button in the column shows ボタン名 instead of its own cell value; when
            // false, ボタン名 is not shown on the buttons.
            get { return this.baseDataGridViewButtonColumn.UseColumnTextForButtonValue; }
            set { this.baseDataGridViewButtonColumn.UseColumnTextForButtonValue = value; }
        }
    }
}
