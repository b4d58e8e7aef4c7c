/*
 * Extends 列部品 for link columns, setting the link colours and the link text shared by all of its
 * cells. SetBaseObject substitutes a new DataGridViewLinkColumn for null and passes that same
 * instance to the base and to the typed reference.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// DataGridViewLinkCell を使用するリンク列部品
    /// </summary>
    [対応型(typeof(DataGridViewLinkColumn))]
    [種類(DocUrl = "/data/grid/grid/linkcolumn.htm")]
    public class リンク列部品 : 列部品
    {
        DataGridViewLinkColumn baseDataGridViewLinkColumn;

        public override void SetBaseObject(object baseObject)
        {
            if (baseObject == null) baseObject = new DataGridViewLinkColumn();

            base.SetBaseObject(baseObject);
            this.baseDataGridViewLinkColumn = baseObject as DataGridViewLinkColumn;
        }


        /// <summary>
        /// リンクセル内のクリック時のリンクの色を取得または設定
        /// </summary>
        public Color アクティブリンク色
        {
            // Colours set at column level go to the cell template and to the cells already in the
            // column.
            get { return this.baseDataGridViewLinkColumn.ActiveLinkColor; }
            set { this.baseDataGridViewLinkColumn.ActiveLinkColor = value; }
        }

        /// <summary>
        /// セル内のクリック時の移動済みリンクの色を取得または設定
        /// </summary>
        public Color 移動済みリンク色
        {
            get { return this.baseDataGridViewLinkColumn.VisitedLinkColor; }
            set { this.baseDataGridViewLinkColumn.VisitedLinkColor = value; }
        }

        /// <summary>
        /// 列内のリンク値の色を取得または設定
        /// </summary>
        public Color リンク色
        {
            get { return this.baseDataGridViewLinkColumn.LinkColor; }
            set { this.baseDataGridViewLinkColumn.LinkColor = value; }
        }

        /// <summary>
        /// リンク列のリンクに、列見出しを格納するかどうかを示す値を取得または設定
        /// </summary>
        public string リンク見出し
        {
            // Holds the column's Text, which is the string each cell shows as its link when 見出し表示
            // is true.
            get { return this.baseDataGridViewLinkColumn.Text; }
            set { this.baseDataGridViewLinkColumn.Text = value; }
        }

        /// <summary>
        /// この列の全てのセルに、1つの値を設定するかどうかを示す値を取得または設定
        /// </summary>
        public bool 見出し表示
        {
            // When false, each cell shows its own value, and the text of リンク見出し is not used by the
            // cells.
            get { return this.baseDataGridViewLinkColumn.UseColumnTextForLinkValue; }
            set { this.baseDataGridViewLinkColumn.UseColumnTextForLinkValue = value; }
        }
    }
}
