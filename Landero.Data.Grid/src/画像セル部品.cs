/*
 * Wraps a DataGridViewImageCell so scripts can read and set its image layout, description and icon
 * flag, each property passing straight through to the typed cell that SetBaseObject stores.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// 画像を動的に変更する表示コントロール
    /// </summary>
    [対応型(typeof(DataGridViewImageCell))]
    [種類(DocUrl = "/data/grid/grid/imagecell.htm")]
    public class 画像セル部品 : セル部品
    {
        /// <summary>
        /// Holds the same reference the base wrapper receives, typed as an image cell, and is null
        /// until SetBaseObject runs.
        /// </summary>
        DataGridViewImageCell baseDataGridViewImageCell;

        /// <summary>
        /// A cell of any other type leaves the typed field null.
        /// </summary>
        public override void SetBaseObject(object baseObject)
        {
            base.SetBaseObject(baseObject);
            this.baseDataGridViewImageCell = baseObject as DataGridViewImageCell;
        }

        /// <summary>
        /// セル内の画像を配置を取得または設定
        /// </summary>
        public DataGridViewImageCellLayout 画像配置
        {
            get { return this.baseDataGridViewImageCell.ImageLayout; }
            set { this.baseDataGridViewImageCell.ImageLayout = value; }
        }

        /// <summary>
        /// セルに格納されている画像の説明を取得または設定
        /// </summary>
        public string 画像説明
        {
            get { return this.baseDataGridViewImageCell.Description; }
            set { this.baseDataGridViewImageCell.Description = value; }
        }

        /// <summary>
        /// 値をセルに表示のアイコンを返すことを示す値を取得または設定
        /// </summary>
        public bool アイコン表示
        {
            // When true, the cell treats its value as an Icon rather than an Image.
            get { return this.baseDataGridViewImageCell.ValueIsIcon; }
            set { this.baseDataGridViewImageCell.ValueIsIcon = value; }
        }
    }
}
