/*
 * Wraps a WinForms DataGridViewColumn so that a grid column's width, binding, style, header and
 * selection can be read and set through Japanese-named members. Each property forwards to the
 * wrapped column, and the index properties are shifted to one-based numbers. SetBaseObject
 * replaces null with a new plain DataGridViewColumn. The check-box, text-box, button, link, image
 * and combo-box column classes override it to create their own column type first.
 */
using System;
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// 表部品の列を表す種類です。
    /// </summary>
    [説明("表部品の列を表す種類です。")]
    [対応型(typeof(DataGridViewColumn))]
    [種類(DocUrl = "/data/grid/gridcolumn.htm")]
    public class 列部品 : ClassWarpper<DataGridViewColumn>
    {
        #region 人工言語
        public 列部品()
        {
        }

        /// <summary>
        /// Goes through the virtual SetBaseObject, so passing null gives a new DataGridViewColumn
        /// with no cell template.
        /// </summary>
        public 列部品(DataGridViewColumn control)
        {
            this.SetBaseObject(control);
        }

        [自分を]
        public void 選択()
        {
            // Marks the whole column as selected; the grid throws InvalidOperationException when
            // its selection mode does not allow column selection.
            baseObject.Selected = true;
        }
        #endregion

        #region プロパティー

        /// <summary>
        ///  指定した DataGridViewColumn に関連付けられている名前（キー）を取得または設定します。
        /// </summary>
        public string 名前
        {
            get { return baseObject.Name; }
            set { baseObject.Name = value; }
        }

        /// <summary>
        /// 指定した DataGridViewColumn の幅を取得または設定します。
        /// </summary>
        public int 幅
        {
            get { return baseObject.Width; }
            set { baseObject.Width = value; }
        }

        /// <summary>
        ///  マウスまたはキーボードを使用して、列を最小限都合つけられれる幅を取得または設定します。
        /// </summary>
        public int 最小幅
        {
            get { return baseObject.MinimumWidth; }
            set { baseObject.MinimumWidth = value; }
        }

        /// <summary>
        /// セルのデータ型を格納する型を取得または設定します。
        /// </summary>
        public Type データ型
        {
            get { return baseObject.ValueType; }
            set { baseObject.ValueType = value; }
        }

        /// <summary>
        /// 指定した列でセルの表示する値の取得、設定を行います。
        /// </summary>
        public string データ列名
        {
            // Names the data-source column or property whose values fill this column's cells when
            // the grid is data bound; an empty name leaves the column unbound.
            get { return baseObject.DataPropertyName; }
            set { baseObject.DataPropertyName = value; }
        }

        /// <summary>
        /// DataGridViewColumn が選択されているかどうかを示す値を取得または設定します。
        /// </summary>
        public bool 選択中
        {
            get { return baseObject.Selected; }
            set { baseObject.Selected = value; }
        }

        /// <summary>
        /// 列が固定されているかどうかを示す値を取得または設定します。
        /// </summary>
        public bool 固定
        {
            // Freezing a column also keeps the columns displayed to its left in place while the
            // grid scrolls horizontally.
            get { return baseObject.Frozen; }
            set { baseObject.Frozen = value; }
        }

        /// <summary>
        /// 列が読み取り専用かどうかを取得または設定します。
        /// </summary>
        public bool 読み取り専用
        {
            get { return baseObject.ReadOnly; }
            set { baseObject.ReadOnly = value; }
        }

        /// <summary>
        /// 指定した列の塗りつぶし幅を取得または設定します。
        /// </summary>
        public float 塗りつぶし幅
        {
            // FillWeight matters only for columns sized in fill mode. For example, two such
            // columns with weights 100 and 300 share 400 free pixels as 100 and 300.
            get { return baseObject.FillWeight; }
            set { baseObject.FillWeight = value; }
        }

        /// <summary>
        /// コントロールに表示される列インデックスを取得または設定します。
        /// </summary>
        public int 表示番号
        {
            // One-based view of DisplayIndex: position 0 reads as 1, and setting 3 stores
            // DisplayIndex 2, moving the column to third place on screen without changing 番号.
            get { return baseObject.DisplayIndex + 1; }
            set { baseObject.DisplayIndex = value - 1; }
        }

        /// <summary>
        ///  この列を所有する DataGridView コントロールに関して、 この列のインデックスを取得します。
        /// </summary>
        public int 番号
        {
            // Index is the position in the grid's Columns collection, whatever the on-screen
            // order; a column not yet added has Index -1, so 番号 returns 0.
            get { return baseObject.Index + 1; }
        }

        /// <summary>
        /// 列が完全に表示されているかどうかを示す値を取得します。
        /// </summary>
        [自分("が"),]
        public bool 見える()
        {
            // Reports whether the column is currently on screen, unlike 表示, which is the setting
            // that allows it to appear.
            return baseObject.Displayed;
        }

        /// <summary>
        /// 列を所有する DataGridView コントロールを取得します。
        /// </summary>
        public DataGridView 親表部品
        {
            get { return baseObject.DataGridView; }
        }

        /// <summary>
        /// コントロールに表示されるかどうかを示す値を取得または設定します。
        /// </summary>
        public bool 表示
        {
            get { return baseObject.Visible; }
            set { baseObject.Visible = value; }
        }

        /// <summary>
        /// DataGridView 内の列のセルの書式と外観を定義するために使用する DataGridViewCellStyle を取得または設定します。
        /// </summary>
        public DataGridViewCellStyle 装飾
        {
            // Reading DefaultCellStyle creates an empty style when the column has none, so 独自装飾
            // reports true after any read.
            get { return baseObject.DefaultCellStyle; }
            set { baseObject.DefaultCellStyle = value; }
        }

        /// <summary>
        /// セルの書式と外観を変更する必要があるかどうかを示す値を取得します。
        /// </summary>
        public bool 独自装飾
        {
            get { return baseObject.HasDefaultCellStyle; }
        }

        /// <summary>
        /// 所有している DataGridView コントロールで有効となる DataGridViewCellStyle を取得します。
        /// </summary>
        public DataGridViewCellStyle 既定装飾
        {
            // InheritedStyle combines this column's default style with the grid's default cell
            // style, so it has values where 装飾 leaves members unset.
            get { return baseObject.InheritedStyle; }
        }

        /// <summary>
        /// コントロールに関する情報を格納するオブジェクトを取得または設定します。
        /// </summary>
        public object タグ
        {
            get { return baseObject.Tag; }
            set { baseObject.Tag = value; }
        }

        /// <summary>
        /// この列のヘッダー DataGridViewColumnHeaderCell を取得または設定します。
        /// </summary>
        public DataGridViewColumnHeaderCell 見出しセル
        {
            get { return baseObject.HeaderCell; }
            set { baseObject.HeaderCell = value; }
        }

        /// <summary>
        //  列のヘッダーの見出しを取得または設定します。
        /// </summary>
        public string 見出し
        {
            get { return baseObject.HeaderText; }
            set { baseObject.HeaderText = value; }
        }

        /// <summary>
        /// 列の見出しに関連付けられているツールヒントを取得または設定します。
        /// </summary>
        public string 説明
        {
            get { return baseObject.ToolTipText; }
            set { baseObject.ToolTipText = value; }
        }

        /// <summary>
        /// 列ヘッダーのショートカットメニューを取得または設定します。
        /// </summary>
        public ContextMenuStrip コンテキストメニュー
        {
            get { return baseObject.ContextMenuStrip; }
            set { baseObject.ContextMenuStrip = value; }
        }
        #endregion

        public override void SetBaseObject(object baseObject)
        {
            if (baseObject == null) baseObject = new DataGridViewColumn();

            base.SetBaseObject(baseObject);
        }
    }
}
