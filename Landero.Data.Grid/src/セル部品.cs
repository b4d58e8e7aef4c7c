/*
 * Wraps a WinForms DataGridViewCell, held in baseObject, so a grid cell can be read and changed
 * through Japanese-named members. Each property reads or writes the wrapped cell at the moment it
 * is used, so the values always match the live grid. The row and column numbers turn
 * DataGridView's zero-based indexes into one-based numbers, while 見出し番号 keeps the zero-based
 * column index. The cell-type subclasses keep their own typed reference to the cell, which they
 * fill in SetBaseObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// 表計算ソフトのような編集可能な表が表示され値を編集することができる部品です。
    /// </summary>
    [説明("表計算ソフトのような編集可能な表が表示され値を編集することができる部品です。")]
    [対応型(typeof(DataGridViewCell))]
    [種類(DocUrl = "/data/grid/gridcell.htm")]
    public class セル部品 : ClassWarpper<DataGridViewCell>
    {
        #region 人工言語
        public セル部品()
        {
        }

        /// <summary>
        /// Stores the given cell directly in baseObject without calling SetBaseObject, so a null
        /// argument is kept as null.
        /// </summary>
        public セル部品(DataGridViewCell baseObject)
        {
            this.baseObject = baseObject;
        }

        [自分を]
        public void 選択()
        {
            baseObject.Selected = true;
        }

        #endregion

        #region プロパティー
        /// <summary>
        /// DataGridView コントロールのセルの値を取得または設定します。
        /// </summary>
        public object 内容
        {
            get { return baseObject.Value; }
            set { baseObject.Value = value; }
        }

        /// <summary>
        /// DataGridViewCell に対して表示スタイルを取得または設定します。
        /// </summary>
        public DataGridViewCellStyle 装飾
        {
            // Reading Style creates an empty style when the cell has none, so 独自装飾 reports true
            // after any read; 既定装飾 gives the style actually used for drawing.
            get { return baseObject.Style;  }
            set { baseObject.Style = value; }
        }

        /// <summary>
        /// DataGridViewCell で独自の表示スタイルが適用されているかどうかを示す値を取得します。
        /// </summary>
        public bool 独自装飾
        {
            get { return baseObject.HasStyle; }
        }

        /// <summary>
        /// 指定したセルに適用される DataGridViewCellStyle を取得します。
        /// </summary>
        public DataGridViewCellStyle 既定装飾
        {
            // InheritedStyle merges this cell's own style with the row, column and grid defaults,
            // so it has values even where 装飾 leaves a member unset.
            get { return baseObject.InheritedStyle; }
        }

        /// <summary>
        /// セルに配置されているデータの種類を取得します。
        /// </summary>
        public Type データ型
        {
            get { return baseObject.ValueType; }
            set { baseObject.ValueType = value; }
        }

        /// <summary>
        /// コンテンツ（ユーザー入力、フリーフォーム コンテンツ出力、ハッチ、および値）の書式設定された領域の長方形の幅と高さのピクセル単位を含む、DataGridViewCell の四角形を取得します。
        /// </summary>
        public Rectangle 大きさ
        {
            // ContentBounds is measured from the cell's own top-left corner, so X and Y are
            // offsets inside the cell, not grid coordinates.
            get { return baseObject.ContentBounds; }
        }

        /// <summary>
        /// DataGridView コントロールに表示されている、フォーマットされた値の取得
        /// </summary>
        public object 整形済み内容
        {
            // FormattedValue is 内容 after the style's Format and NullValue are applied; for
            // example, a Value of 1234.5 with Format "N2" yields "1,234.50" in a culture that
            // groups digits with commas.
            get { return baseObject.FormattedValue; }

        }
        /// <summary>
        /// 値を整形するために使用されるデータ型を取得します。
        /// </summary>
        public Type 整形済み内容データ型
        {
            get { return baseObject.FormattedValueType; }

        }

        /// <summary>
        /// DataGridViewCell が編集モードかどうかを確認する
        /// </summary>
        public bool 編集中()
        {
            return baseObject.IsInEditMode;
        }

        /// <summary>
        /// DataGridViewCell のインスタンスのが選択されているかどうかを確認
        /// </summary>
        public bool 選択中
        {
            get { return baseObject.Selected; }
            set { baseObject.Selected = value; }
        }

        /// <summary>
        /// セルが固定されているかどうかを示す値
        /// </summary>
        public bool 固定
        {
            get { return baseObject.Frozen; }
        }

        /// <summary>
        /// セルが読み取り専用かどうかを取得または設定
        /// </summary>
        public bool 読み取り専用
        {
            get { return baseObject.ReadOnly; }
            set { baseObject.ReadOnly = value; }
        }

        /// <summary>
        /// DataGridViewCell のインスタンスに関連付け、ユーザーにフィードバックを提供するエラー メッセージを取得または設定
        /// </summary>
        public string エラーメッセージ
        {
            get { return baseObject.ErrorText; }
            set { baseObject.ErrorText = value; }
        }

        /// <summary>
        /// セルを含んでいる列のインデックス（0 から始まるインデックス）を取得
        /// </summary>
        public int 見出し番号
        {
            // Zero-based, so the first column gives 0 here, while 列番号 gives 1 for the same cell.
            get { return baseObject.ColumnIndex; }
        }

        /// <summary>
        /// セルを含んでいる列の番号（1 から始まる番号）を取得
        /// </summary>
        public int 列番号
        {
            // One-based: ColumnIndex 2 gives 3. A cell with no owning column has ColumnIndex -1,
            // which comes out as 0.
            get { return baseObject.ColumnIndex + 1; }
        }

        /// <summary>
        /// セルを含んでいる行の番号（1 から始まる番号）を取得
        /// </summary>
        public int 行番号
        {
            // One-based like 列番号: RowIndex 0 gives 1, and a cell in a shared row or outside any
            // row reports -1, which becomes 0.
            get { return baseObject.RowIndex + 1; }
        }

        /// <summary>
        /// コントロールが完全にアイテムを表示するかどうかを示す値を取得します
        /// </summary>
        [自分("が"),]
        public bool 見える()
        {
            // Displayed is true only while the cell is actually on screen, so a cell scrolled out
            // of view returns false even when 表示 is true.
            return baseObject.Displayed;
        }

        /// <summary>
        /// セルを所有する DataGridView を取得します。
        /// </summary>
        public DataGridView 親表部品
        {
            get { return baseObject.DataGridView; }
        }

        /// <summary>
        /// セルが表示されているかどうかを示す値を取得
        /// </summary>
        public bool 表示
        {
            // Visible comes from the owning row and column; a cell has no visibility of its own,
            // so this property is read-only.
            get { return baseObject.Visible; }
        }
        /// <summary>
        /// 値の読み込みを完全に制御できる、コンテナにデータを明示的に保存するための小さなスペースを取得または設定
        /// </summary>
        public object タグ
        {
            get { return baseObject.Tag; }
            set { baseObject.Tag = value; }
        }

        /// <summary>
        /// DataGridViewCell に関連付けられるツールヒントテキストを取得または設定
        /// </summary>
        public string 説明
        {
            get { return baseObject.ToolTipText; }
            set { baseObject.ToolTipText = value; }
        }

        /// <summary>
        /// セルの既定のコンテキスト メニューの基づいて動作を実行する場合に使用するコンテキスト メニューを取得または設定
        /// </summary>
        public ContextMenuStrip コンテキストメニュー
        {
            get { return baseObject.ContextMenuStrip; }
            set { baseObject.ContextMenuStrip = value; }
        }
        #endregion
    }
}
