/*
 * Extends セル部品 for link cells, exposing the colours for normal, active and visited links and
 * whether a link has been visited. The typed reference is filled in SetBaseObject and stays null
 * when the cell is not a DataGridViewLinkCell.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// リンクを使用して表示コントロールに値が表示されるセル
    /// </summary>
    [対応型(typeof(DataGridViewLinkCell))]
    [種類(DocUrl = "/data/grid/grid/linkcell.htm")]
    public class リンクセル部品 : セル部品
    {
        DataGridViewLinkCell baseDataGridViewLinkCell;

        public override void SetBaseObject(object baseObject)
        {
            base.SetBaseObject(baseObject);
            this.baseDataGridViewLinkCell = baseObject as DataGridViewLinkCell;
        }

        /// <summary>
        /// セル内のアクティブなリンクの色を取得または設定
        /// </summary>
        public Color アクティブリンク色
        {
            // ActiveLinkColor is the colour used while the link is being clicked.
            get { return this.baseDataGridViewLinkCell.ActiveLinkColor; }
            set { this.baseDataGridViewLinkCell.ActiveLinkColor = value; }
        }

        /// <summary>
        /// セル内の訪問済みリンクの色を取得または設定
        /// </summary>
        public Color 移動済みリンク色
        {
            get { return this.baseDataGridViewLinkCell.VisitedLinkColor; }
            set { this.baseDataGridViewLinkCell.VisitedLinkColor = value; }
        }

        /// <summary>
        /// セル内の未使用のリンクの色を取得または設定
        /// </summary>
        public Color リンク色
        {
            get { return this.baseDataGridViewLinkCell.LinkColor; }
            set { this.baseDataGridViewLinkCell.LinkColor = value; }
        }

        /// <summary>
        /// リンクが訪問済みかどうかを示す値
        /// </summary>
        public bool 移動済み
        {
            // LinkVisited only switches the cell's drawing to 移動済みリンク色; it does not follow any
            // link.
            get { return this.baseDataGridViewLinkCell.LinkVisited; }
            set { this.baseDataGridViewLinkCell.LinkVisited = value; }
        }

        /// <summary>
        /// リンクされたコンテンツに列ヘッダーテキストを格納するかどうかを示す値を取得または設定します。
        /// </summary>
        public bool 見出し表示
        {
            // When true, the cell shows the owning column's Text (リンク見出し on リンク列部品) instead of its
            // own value.
            get { return this.baseDataGridViewLinkCell.UseColumnTextForLinkValue; }
            set { this.baseDataGridViewLinkCell.UseColumnTextForLinkValue = value; }
        }
    }
}
