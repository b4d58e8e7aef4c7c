/*
 * Extends 列部品 for image columns, setting how images are laid out, the default image or icon, and
 * whether cell values are treated as icons. SetBaseObject substitutes a new
 * DataGridViewImageColumn for null and keeps the same instance as a typed reference.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// 画像セルを含む列部品
    /// </summary>
    [対応型(typeof(DataGridViewImageColumn))]
    [種類(DocUrl = "/data/grid/grid/imagecolumn.htm")]
    public class 画像列部品 : 列部品
    {
        DataGridViewImageColumn baseDataGridViewImageColumn;

        public override void SetBaseObject(object baseObject)
        {
            if (baseObject == null) baseObject = new DataGridViewImageColumn();

            base.SetBaseObject(baseObject);
            this.baseDataGridViewImageColumn = baseObject as DataGridViewImageColumn;
        }

        /// <summary>
        /// セル内の画像列を配置を取得または設定
        /// </summary>
        public DataGridViewImageCellLayout 画像配置
        {
            // ImageLayout chooses between showing the image at its own size, stretching it to the
            // cell, or scaling it while keeping its proportions.
            get { return this.baseDataGridViewImageColumn.ImageLayout; }
            set { this.baseDataGridViewImageColumn.ImageLayout = value; }
        }

        /// <summary>
        /// セルに格納されている画像の説明を取得または設定
        /// </summary>
        public string 画像説明
        {
            get { return this.baseDataGridViewImageColumn.Description; }
            set { this.baseDataGridViewImageColumn.Description = value; }
        }

        /// <summary>
        /// セルに格納される画像を取得または設定
        /// </summary>
        public Image 画像
        {
            // Image is shown in cells that have no value while アイコン表示 is false; when アイコン表示 is
            // true, アイコン is used instead.
            get { return this.baseDataGridViewImageColumn.Image; }
            set { this.baseDataGridViewImageColumn.Image = value; }
        }

        /// <summary>
        /// 列のセル値を指定します。
        /// </summary>
        public Icon アイコン
        {
            get { return this.baseDataGridViewImageColumn.Icon; }
            set { this.baseDataGridViewImageColumn.Icon = value; }
        }

        /// <summary>
        /// 値をセルに表示のアイコンを返すことを示す値を取得または設定
        /// </summary>
        public bool アイコン表示
        {
            // When true, cell values are read as Icon objects rather than Image objects.
            get { return this.baseDataGridViewImageColumn.ValuesAreIcons; }
            set { this.baseDataGridViewImageColumn.ValuesAreIcons = value; }
        }
    }
}
