/*
 * Wraps a WinForms ListView so a scripting layer can drive it through Japanese-named properties,
 * methods and events. Item, column and check numbers seen by callers are 1-based, and the code
 * converts them to the 0-based indices ListView uses. Each event override calls the base handler
 * first and then raises the matching named event, usually with a wrapper built from the original
 * arguments. Images for items go through one shared RdrListViewImageList holder, whose lists are
 * attached to the control only when an image is first assigned. Sorting works by installing a
 * ColumnSorter or CustomColumnSorter as ListViewItemSorter and then calling Sort.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Windows.Forms;

#region 使用条件

//	参照設定
//	参照の追加・ファイル
//	Landero.Core.dll

#endregion

namespace Landero.WinControl
{
	/// <summary>
	/// 表示方法を変えられるリストビューの部品
	/// </summary>
	[説明("アイコン表示や詳細表示などさまざまな表示方法が可能な一覧の部品です。")]
	[種類(DocUrl = "/wincontrol/listview.htm")]
	[コード出力("", false)]
	[DefaultEvent("項目が選択された")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(ListView))]
	public class リストビュー : ListView, ILanderoClass, IObjectContainer, IObjectCollection
	{
		/// <summary>
		/// Compares two rows by the text of one column, the subitem at sortColumn. A row with too
		/// few subitems uses the value of FileExtensions.aA() instead. The result is negated for
		/// Descending, and None forces 0 so every pair compares equal. Example: with sortColumn 1
		/// and texts "b" and "a", string.Compare is positive, so descending returns a negative
		/// value and "b" sorts first.
		/// </summary>
		internal class ColumnSorter : System.Collections.IComparer
		{
			/// <summary>
			/// Holds a 0-based column index; the sort methods store the caller's 1-based column
			/// number minus one here.
			/// </summary>
			protected int sortColumn = 0;
			protected SortOrder sortOrder = SortOrder.Ascending;

			public void SetSortColumn(int 並べ替え番号)
			{
				this.sortColumn = 並べ替え番号;
			}
			public int GetSortColumn()
			{
				return sortColumn;
			}
			public void SetSortOrder(SortOrder 並べ替え順序)
			{
				this.sortOrder = 並べ替え順序;
			}
			public SortOrder GetSortOrder()
			{
				return sortOrder;
			}
			public virtual int Compare(object x, object y)
			{
				var lvix = x as ListViewItem;
				var lviy = y as ListViewItem;

				// A row whose SubItems list is shorter than sortColumn + 1 falls back to the
				// FileExtensions.aA() value rather than indexing out of range.
				string strx = (sortColumn < lvix.SubItems.Count) ? lvix.SubItems[sortColumn].Text : FileExtensions.aA();
				string stry = (sortColumn < lviy.SubItems.Count) ? lviy.SubItems[sortColumn].Text : FileExtensions.aA();

				// string.Compare with two strings uses the current culture, so the order can
				// differ between machine locales.
				int intR = string.Compare(strx, stry);

				if (sortOrder == SortOrder.Descending)
					intR = -intR;
				else if (sortOrder == SortOrder.None)
					intR = 0;

				return intR;
			}
		}

		/// <summary>
		/// Finds the same column text as its base class but lets a script procedure decide the
		/// order. The procedure runs in the stored scope, gets the two strings, and returns a
		/// number reduced to -1, 0 or 1. The sort order is then applied the same way as in the base
		/// class.
		/// </summary>
		internal class CustomColumnSorter : ColumnSorter
		{
			private PDelegate 手順;
			private IScope 上位スコープ;

			public CustomColumnSorter(PDelegate 手順, IScope 上位スコープ)
			{
				this.手順 = 手順;
				this.上位スコープ = 上位スコープ;
			}

			public override int Compare(object x, object y)
			{
				var lvix = x as ListViewItem;
				var lviy = y as ListViewItem;

				string strx = (sortColumn < lvix.SubItems.Count) ? lvix.SubItems[sortColumn].Text : FileExtensions.aA();
				string stry = (sortColumn < lviy.SubItems.Count) ? lviy.SubItems[sortColumn].Text : FileExtensions.aA();

				// Math.Sign turns any magnitude into a sign; for example, 3.7 becomes 1, or -1
				// under Descending. A NaN result makes Math.Sign throw ArithmeticException in the
				// middle of the sort.
				int intR = Math.Sign(手順.pDelegate.Invoke<double>(上位スコープ, new object[] { strx, stry }));

				if (sortOrder == SortOrder.Descending)
					intR = -intR;
				else if (sortOrder == SortOrder.None)
					intR = 0;

				return intR;
			}
		}

		/// <summary>
		/// Turns on double-buffered painting for the control.
		/// </summary>
		public リストビュー()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		#region イベント

		#region ラベルが変更された

		/// <summary>
		/// ラベルが変更された
		/// </summary>
		[非表示]
		public event LanderoEventHandler 編集後;

		public event LanderoEventHandler ラベルが変更された;

		/// <summary>
		/// Calling base first means the standard AfterLabelEdit subscribers run before 編集後 and
		/// ラベルが変更された. Each of these two events gets its own wrapper object.
		/// </summary>
		protected override void OnAfterLabelEdit(LabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);

			if (編集後 != null) {
				編集後(this, new ラベル編集イベント情報(e));
			}
			if (ラベルが変更された != null) {
				ラベルが変更された(this, new ラベル編集イベント情報(e));
			}
		}
		#endregion

		#region ラベルが編集される

		/// <summary>
		/// ラベルが編集される
		/// </summary>
		[非表示]
		public event LanderoEventHandler 編集前;

		public event LanderoEventHandler ラベルが変更される;

		/// <summary>
		/// Same order as the after-edit override: the standard BeforeLabelEdit runs first, then
		/// 編集前, then ラベルが変更される.
		/// </summary>
		protected override void OnBeforeLabelEdit(LabelEditEventArgs e)
		{
			base.OnBeforeLabelEdit(e);
			if (編集前 != null) {
				編集前(this, new ラベル編集イベント情報(e));
			}
			if (ラベルが変更される != null) {
				ラベルが変更される(this, new ラベル編集イベント情報(e));
			}
		}
		#endregion

		#region 見出しがクリックされた

		public event LanderoEventHandler 見出しがクリックされた;

		/// <summary>
		/// Each override from here on follows the same pattern: the base call raises the standard
		/// WinForms event, and then the named event fires only if it has subscribers.
		/// </summary>
		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			base.OnColumnClick(e);
			if (見出しがクリックされた != null) {
				見出しがクリックされた(this, new 見出しがクリックされたイベント情報(e));
			}
		}
		#endregion

		#region ドラッグされた

		public event LanderoEventHandler ドラッグされた;

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			if (ドラッグされた != null) {
				ドラッグされた(this, new LanderoItemDragEventArgs(e));
			}
		}
		#endregion

		#region 選択された

		public event EventHandler 選択された;

		/// <summary>
		/// Unlike most events here, 選択された gets the original EventArgs without a wrapper.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (選択された != null) {
				選択された(this, e);
			}

		}


		#endregion

		#region 見出しの幅が変更された

		public event LanderoEventHandler 見出しの幅が変更された;

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			if (見出しの幅が変更された != null) {
				見出しの幅が変更された(this, new 見出しの幅が変更された時イベント情報(e));
			}
		}
		#endregion

		#region 見出しの幅が変更される

		public event LanderoEventHandler 見出しの幅が変更される;

		protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
		{
			base.OnColumnWidthChanging(e);
			if (見出しの幅が変更される != null) {
				見出しの幅が変更される(this, new 見出しの幅が変更される時イベント情報(e));
			}
		}
		#endregion

		#region 見出しの順序が変更された

		public event LanderoEventHandler 見出しの順序が変更された;

		protected override void OnColumnReordered(ColumnReorderedEventArgs e)
		{
			base.OnColumnReordered(e);
			if (見出しの順序が変更された != null) {
				見出しの順序が変更された(this, new 見出しの順序が変更された時イベント情報(e));
			}
		}
		#endregion

		#region 仮想表示領域が変化した

		public event LanderoEventHandler 仮想表示領域が変化した;

		/// <summary>
		/// ListView raises CacheVirtualItems only while VirtualMode is on.
		/// </summary>
		protected override void OnCacheVirtualItems(CacheVirtualItemsEventArgs e)
		{
			base.OnCacheVirtualItems(e);
			if (仮想表示領域が変化した != null) {
				仮想表示領域が変化した(this, new 仮想表示領域が変化した時イベント情報(e));
			}
		}
		#endregion

		#region 項目が選択された

		public event EventHandler 項目が選択された;

		/// <summary>
		/// ItemActivate passes its plain EventArgs straight through to 項目が選択された.
		/// </summary>
		protected override void OnItemActivate(EventArgs e)
		{
			base.OnItemActivate(e);
			if (項目が選択された != null) {
				項目が選択された(this, e);
			}
		}
		#endregion

		#region 項目がポイントされた

		public event LanderoEventHandler 項目がポイントされた;

		protected override void OnItemMouseHover(ListViewItemMouseHoverEventArgs e)
		{
			base.OnItemMouseHover(e);
			if (項目がポイントされた != null) {
				項目がポイントされた(this, new 項目がポイントされた時イベント情報(e));
			}
		}
		#endregion

		#region 項目をチェックする

		public event LanderoEventHandler 項目をチェックする;

		/// <summary>
		/// ItemCheck fires before the check state changes, while ItemChecked below fires after it.
		/// </summary>
		protected override void OnItemCheck(ItemCheckEventArgs ice)
		{
			base.OnItemCheck(ice);
			if (項目をチェックする != null) {
				項目をチェックする(this, new 項目をチェックする時イベント情報(ice));
			}
		}
		#endregion

		#region 項目がチェックされた

		public event LanderoEventHandler 項目がチェックされた;

		protected override void OnItemChecked(ItemCheckedEventArgs e)
		{
			base.OnItemChecked(e);
			if (項目がチェックされた != null) {
				項目がチェックされた(this, new 項目がチェックされた時イベント情報(e));
			}
		}
		#endregion

		#region 選択項目が変更された

		public event LanderoEventHandler 選択項目が変更された;

		protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
		{
			base.OnItemSelectionChanged(e);
			if (選択項目が変更された != null) {
				選択項目が変更された(this, new 選択項目が変更された時イベント情報(e));
			}
		}
		#endregion

		#region 仮想項目が必要になった

		public event LanderoEventHandler 仮想項目が必要になった;

		/// <summary>
		/// In VirtualMode, ListView raises RetrieveVirtualItem each time it needs the item for an
		/// index.
		/// </summary>
		protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
		{
			base.OnRetrieveVirtualItem(e);
			if (仮想項目が必要になった != null) {
				仮想項目が必要になった(this, new 仮想項目が必要になった時イベント情報(e));
			}
		}
		#endregion

		#region 仮想検索が開始された

		public event LanderoEventHandler 仮想検索が開始された;

		protected override void OnSearchForVirtualItem(SearchForVirtualItemEventArgs e)
		{
			base.OnSearchForVirtualItem(e);
			if (仮想検索が開始された != null) {
				仮想検索が開始された(this, new 仮想検索が開始された時イベント情報(e));
			}
		}
		#endregion

		#region 仮想項目の状態が変化した

		public event LanderoEventHandler 仮想項目の状態が変化した;

		protected override void OnVirtualItemsSelectionRangeChanged(ListViewVirtualItemsSelectionRangeChangedEventArgs e)
		{
			base.OnVirtualItemsSelectionRangeChanged(e);
			if (仮想項目の状態が変化した != null) {
				仮想項目の状態が変化した(this, new 仮想項目の状態が変化した時イベント情報(e));
			}

		}
		#endregion

		#endregion


		#region プロパティ

		/// <summary>
		/// Gives other code in the assembly the same holder this control uses for its icons.
		/// </summary>
		internal RdrListViewImageList GetImageListHolder() { return 大アイコンリスト; }
		/// <summary>
		/// A single holder supplies both the large and small ImageLists, their sizes and the
		/// transparent color.
		/// </summary>
		RdrListViewImageList 大アイコンリスト = new RdrListViewImageList();
		/// <summary>
		/// Shared by the ascending and descending sorts; a custom sort installs a new
		/// CustomColumnSorter instead.
		/// </summary>
		ColumnSorter 列並べ替え = new ColumnSorter();

		[説明("リストビューの表示方法\r\n\t\t小さいアイコン・大きいアイコン・一覧・詳細・縮小版(WindowsXPのみ)")]
		[Category("Appearance")]
		public View 表示方法 {
			get { return View; }
			set { View = value; }
		}

		[説明("詳細表示の場合に、項目を選択した際にすべての列を選択状態にするかどうか")]
		[Category("Appearance")]
		public bool 全列選択 {
			get { return FullRowSelect; }
			set { FullRowSelect = value; }
		}

		[説明("アイコンを指定した際に、透明扱いとする色")]
		[Category("Appearance")]
		public Color 透明色 {
			// The color is stored on the image holder, not on the ListView.
			get { return 大アイコンリスト.TransparentColor; }
			set { 大アイコンリスト.TransparentColor = value; }
		}

		[説明("アイコンを指定した際に、透明扱いとする色")]
		[Category("Appearance")]
		public Size タイルサイズ {
			get { return TileSize; }
			set { TileSize = value; }
		}

		[説明("アイコンを指定した際に、透明扱いとする色")]
		[Category("Appearance")]
		public Size アイコンサイズ {
			// Reads and writes the large-image size on the holder; the control's own lists are
			// only attached when an image is first set.
			get { return 大アイコンリスト.大アイコンサイズ; }
			set { 大アイコンリスト.大アイコンサイズ = value; }
		}

		[説明("アイコンを指定した際に、透明扱いとする色")]
		[Category("Appearance")]
		public Size 小アイコンサイズ {
			get { return 大アイコンリスト.小アイコンサイズ; }
			set { 大アイコンリスト.小アイコンサイズ = value; }
		}


		[説明("仕切り線を表示するかどうか")]
		[Category("Appearance")]
		public bool 罫線 {
			get { return GridLines; }
			set { GridLines = value; }
		}
		#region 外観
		[説明("文字の色")]
		[Category("Appearance")]
		public Color 文字色 {
			get { return ForeColor; }
			set { ForeColor = value; }
		}

		[説明("背景の色")]
		[Category("Appearance")]
		public Color 背景色 {
			get { return BackColor; }
			set { BackColor = value; }
		}

		[説明("別のオブジェクトにカーソルが移動した際にも選択状態を表示しつづけるかどうか")]
		[Category("Appearance")]
		public bool 選択表示 {
			// Inverts HideSelection, so true keeps the selection highlighted after focus moves to
			// another control.
			get { return !HideSelection; }
			set { HideSelection = !value; }
		}

		[説明("アイコン表示の場合、項目名が収まりきらない場合に折り返すかどうか")]
		[Category("Appearance")]
		public bool ラベル折り返し {
			get { return LabelWrap; }
			set { LabelWrap = value; }
		}

		[説明("チェックボックスを表示するかどうか")]
		[Category("Appearance")]
		public bool チェックボックス {
			get { return CheckBoxes; }
			set { CheckBoxes = value; }
		}

		[説明("詳細表示の場合に、上部に表示する見出し（カラム）の一覧（配列形式）")]
		[Category("Appearance")]
		[生成設定(Dependence = "見出し一覧")]
		public int[] 見出し幅 {
			// Returns a new array each time, so changing its elements does not resize any column.
			get
			{
				int[] intR = new int[Columns.Count];
				for (int i=0; i<Columns.Count; i++)
					intR[i] = Columns[i].Width;
				return intR;
			}
			set
			{
				// Widths are applied pair by pair up to the shorter length. Example: with 3
				// columns and {100, 50}, only columns 1 and 2 change and column 3 keeps its width.
				for (int i=0; i<Columns.Count && i<value.Length; i++)
					Columns[i].Width = value[i];
			}
		}

		[Category("Behavior")]
		[説明("マウスカーソルを置くだけで、自動的に項目が選択できるようにするかどうか")]
		public bool 自動選択 {
			get { return HoverSelection; }
			set { HoverSelection = value; }
		}
		#endregion

		#region 操作

		[説明("項目の名称を編集できるようにするかどうか")]
		[Category("Behavior")]
		public bool ラベル編集 {
			get { return LabelEdit; }
			set { LabelEdit = value; }
		}

		[説明("項目を複数選択できるようにするかどうか")]
		[Category("Behavior")]
		public bool 複数選択 {
			get { return MultiSelect; }
			set { MultiSelect = value; }
		}

		[説明("仮想モードかどうか")]
		[Category("Behavior")]
		public bool 仮想モード {
			// In VirtualMode, ListView asks for items through RetrieveVirtualItem, and adding to
			// Items throws InvalidOperationException.
			get { return VirtualMode; }
			set { VirtualMode = value; }
		}

		[説明("仮想モードかどうか")]
		public int 仮想要素数 {
			get { return VirtualListSize; }
			set { VirtualListSize = value; }
		}

		#endregion

		#region データ


		[説明("項目の個数を表します")]
		public int 個数 { get { return Items.Count; } }

		[説明("選択している項目の項目")]
		[非生成]
		public リストビュー項目 選択項目 {
			// Returns the first selected item in index order. Because of the "as" cast, an item
			// that is not a リストビュー項目 gives null, just as an empty selection does.
			get {
				if (SelectedItems.Count == 0)
					return null;
				return SelectedItems[0] as リストビュー項目;
			}
			set {
				// Only marks the item as selected. Earlier selections stay when MultiSelect is on;
				// when it is off, ListView deselects the others.
				value.Selected = true;
			}
		}

		[説明("選択している項目の内容")]
		[非生成]
		public string 選択内容 {
			// With nothing selected, returns the value of FileExtensions.aA().
			get {
				if (SelectedItems.Count != 0) {
					return SelectedItems[0].Text;
				} else
					return FileExtensions.aA();
			}
			// The setter needs at least one selected item, because SelectedItems[0] throws
			// ArgumentOutOfRangeException when the selection is empty.
			set { SelectedItems[0].Text = value; }
		}

		[説明("選択している項目の整理番号")]
		[非生成]
		public int 選択番号 {
			// The result is 1-based, with -1 meaning no selection. Example: if the third row is
			// the first selected, Index 2 becomes 3.
			get { return SelectedIndices.Count == 0 ? -1 : SelectedItems[0].Index + 1; }
			// Clears the selection, then selects row value - 1. A value of 0 or one above Count
			// throws ArgumentOutOfRangeException.
			set { SelectedItems.Clear(); Items[value - 1].Selected = true; }
		}

		[説明("複数選択している場合、選択している項目の個数")]
		[非生成]
		public int 選択数 { get { return SelectedItems.Count; } }

		[説明("複数選択している場合、選択している項目の一覧(配列形式)")]
		[非生成]
		public リストビュー項目[] 選択項目一覧 {
			// A snapshot in selection-collection order; an entry is null where the item is not a
			// リストビュー項目.
			get
			{
				var c = SelectedItems;
				int intC = c.Count;
				var itemsR = new リストビュー項目[intC];
				for (int i = 0; i < intC; i++) {
					itemsR[i] = c[i] as リストビュー項目;
				}
				return itemsR;
			}
		}

		[説明("複数選択している場合、選択している項目の一覧(配列形式)")]
		[非生成]
		public int[] 選択番号一覧 {
			// Each index is shifted to 1-based, so selected indices {0, 4} come back as {1, 5}.
			get
			{
				var c = SelectedIndices;
				int intC = c.Count;
				var itemsR = new int[intC];
				for (int i = 0; i < intC; i++) {
					itemsR[i] = c[i] + 1;
				}
				return itemsR;
			}
			// Clears the selection, then selects each number in turn. A repeated number is
			// harmless, and with MultiSelect off only the last number stays selected.
			set
			{
				SelectedItems.Clear();
				var coll = Items;
				foreach (int item in value) {
					coll[item - 1].Selected = true;
				}
			}
		}

		[説明("チェックボックスが表示されている場合、チェックしている項目の一覧(配列形式)")]
		[非生成]
		public リストビュー項目[] チェック項目一覧 {
			// A snapshot of the checked items; an entry is null where the item is not a リストビュー項目.
			get
			{
				var c = CheckedItems;
				int intC = c.Count;
				var itemsR = new リストビュー項目[intC];
				for (int i = 0; i < intC; i++) {
					itemsR[i] = c[i] as リストビュー項目;
				}
				return itemsR;
			}
		}

		[説明("チェックボックスが表示されている場合、チェックしている番号の一覧(配列形式)")]
		[非生成]
		public int[] チェック番号一覧 {
			// The result is 1-based, like the other number lists here.
			get
			{
				int intC = CheckedIndices.Count;
				var itemsR = new int[intC];
				for (int i = 0; i < intC; i++) {
					itemsR[i] = CheckedIndices[i] + 1;
				}
				return itemsR;
			}
			// The setter first unchecks every checked item and then checks the 1-based numbers
			// given, so the result is exactly the listed rows. Each change raises ItemCheck and
			// ItemChecked.
			set
			{
				foreach (object item in CheckedItems) {
					((ListViewItem)item).Checked = false;
				}
				var coll = Items;
				foreach (int item in value) {
					coll[item - 1].Checked = true;
				}
			}
		}

		[説明("表示する項目(配列形式)")]
		[非生成]
		public リストビュー見出し[] 詳細見出し一覧 {
			// An entry is null for any column that is not a リストビュー見出し.
			get
			{
				var c = Columns;
				var headersR = new リストビュー見出し[c.Count];
				for (int i = 0; i < c.Count; i++) {
					headersR[i] = c[i] as リストビュー見出し;
				}
				return headersR;
			}
			// Replaces every column at once; existing widths and order are lost.
			set
			{
				Columns.Clear();
				var c = Columns;
				ColumnHeader[] 見出し配列 = value;
				c.AddRange(見出し配列);
			}
		}
		
		[Category("Data")]
		[説明("詳細表示の場合に、上部に表示する見出し（カラム）の一覧（配列形式）")]
		public string[] 見出し一覧 {
			// Returns only the header texts; widths are read through 見出し幅.
			get
			{
				var strR = new string[Columns.Count];
				for (int i=0; i<Columns.Count; i++)
					strR[i] = Columns[i].Text;
				return strR;
			}
			// Keeps existing headers, renaming them, and appends new ones for extra names. Headers
			// beyond the array length are removed from the end. Example: 4 columns and {"A","B"}
			// renames columns 1 and 2, then RemoveAt(2) runs twice. Kept columns keep their
			// widths.
			set
			{
				for (int i=0; i<value.Length; i++) {
					if (i < Columns.Count)
						Columns[i].Text = value[i];
					else {
						var 見出し = new ColumnHeader();
						見出し.Text = value[i];
						Columns.Add(見出し);
					}
				}
				while (value.Length < Columns.Count)
					Columns.RemoveAt(value.Length);
			}
		}

		[説明("詳細表示の場合に、表示される詳細情報を含む、項目のすべての内容（２次配列）")]
		[Category("Data")]
		public string[][] 詳細一覧
		{
			// Each row lists all its subitem texts, and the first entry is the item's own text.
			get
			{
				var strR = new string[Items.Count][];
				for (int i=0; i<Items.Count; i++)
				{
					var lviA = Items[i];
					var strB = new string[lviA.SubItems.Count];
					for (int j=0; j<lviA.SubItems.Count; j++)
						strB[j] = lviA.SubItems[j].Text;
					strR[i] = strB;
				}
				return strR;
			}
			set
			{
				// BeginUpdate and EndUpdate wrap the clear and reload so the list redraws once. A
				// null value just leaves the list empty.
				BeginUpdate();
				Items.Clear();
				if (value != null) {
					// Builds every row first and adds them with a single AddRange call.
					var lvisA = new ListViewItem[value.Length];
					for (int i=0; i<value.Length; i++)
						lvisA[i] = 項目を作成(value[i]);
					Items.AddRange(lvisA);
				}
				EndUpdate();
			}
		}


		[説明("表示する項目(配列形式)")]
		[非生成]
		public string[] 一覧 {
			get
			{
				var c = Items;
				var itemsR = new string[c.Count];
				for (int i = 0; i < c.Count; i++) {
					itemsR[i] = c[i].Text;
				}
				return itemsR;
			}
			set
			{
				// Unlike 詳細一覧, this setter clears and refills without suppressing redraw. Each
				// string becomes a one-column item.
				Items.Clear();
				var 項目配列 = new ListViewItem[value.Length];
				for (int i = 0; i < value.Length; i++) {
					項目配列[i] = 項目を作成(value[i]);
				}
				Items.AddRange(項目配列);
			}
		}

		public リストビュー項目[] 項目一覧 {
			get
			{
				// An entry is null for any item that is not a リストビュー項目.
				var strR = new リストビュー項目[Items.Count];
				for (int i = 0; i < strR.Length; i++) {
					strR[i] = Items[i] as リストビュー項目;
				}
				return strR;
			}
		}

		/// <summary>
		/// The params array lets one string become a one-element array, so one helper serves both
		/// single texts and detail rows.
		/// </summary>
		private リストビュー項目 項目を作成(params string[] items)
		{
			var 項目 = new リストビュー項目(items);
			return 項目;
		}
		#endregion
		#endregion

		#region メソッド

		#region リストビューへ項目を追加します
		#region 名前と内容を



		/// <summary>
		/// Each image overload first adds the item through the two-argument 加える and then sets its
		/// image only when one is given. A null image leaves ImageIndex at its default.
		/// </summary>
		[説明("リストビューへ項目を追加します")]
		[自分へ]
		[動詞("加える","追加")]
		public リストビュー項目 加える(
			[という][省略] PLiteral 名前,
			[を] string 内容,
			[で] System.Drawing.Icon アイコン) {
			リストビュー項目 R = this.加える(名前, 内容);

			if (アイコン != null) this.アイコンを設定(アイコン, R);

			return R;
		}
		[説明("リストビューへ項目を追加します")]
		[自分へ]
		[動詞("加える","追加")]
		public リストビュー項目 加える(
			[という][省略] PLiteral 名前,
			[を] string[] 詳細内容,
			[で] System.Drawing.Icon アイコン) {
			リストビュー項目 R = this.加える(名前, 詳細内容);

			if (アイコン != null) this.アイコンを設定(アイコン, R);

			return R;
		}
		[説明("リストビューへ項目を追加します")]
		[自分へ]
		[動詞("加える","追加")]
		public リストビュー項目 加える(
			[という][省略] PLiteral 名前,
			[を] string 内容,
			[で] System.Drawing.Image 画像) {
			リストビュー項目 R = this.加える(名前, 内容);

			if (画像 != null) this.アイコンを設定(画像, R);

			return R;
		}
		[説明("リストビューへ項目を追加します")]
		[自分へ]
		[動詞("加える","追加")]
		public リストビュー項目 加える(
			[という][省略] PLiteral 名前,
			[を] string[] 詳細内容,
			[で] System.Drawing.Image 画像) {
			リストビュー項目 R = this.加える(名前, 詳細内容);

			if (画像 != null) this.アイコンを設定(画像, R);

			return R;
		}
		[説明("リストビューへ項目を追加します")]
		[自分へ]
		[動詞("加える","追加")]
		public リストビュー項目 加える(
			[という][省略] PLiteral 名前,
			[を] string 内容,
			[で] string 画像ファイル名) {
			// Path.GetExtension includes the leading dot. When it matches FileExtensions.af(),
			// ignoring case, the file is loaded as an icon; otherwise it is loaded as a general
			// image. Either way the result goes to the matching overload above.
			if (System.IO.Path.GetExtension(画像ファイル名).Equals(FileExtensions.af(), StringComparison.CurrentCultureIgnoreCase))
				return this.加える(名前, 内容, IconPConverter.ConvertIcon(画像ファイル名).IconImage);
			else
				return this.加える(名前, 内容, ImagePConverter.ConvertImage(画像ファイル名));
		}
		[説明("リストビューへ項目を追加します")]
		[自分へ]
		[動詞("加える","追加")]
		public リストビュー項目 加える(
			[という][省略] PLiteral 名前,
			[を] string[] 詳細内容,
			[で] string 画像ファイル名) {
			if (System.IO.Path.GetExtension(画像ファイル名).Equals(FileExtensions.af(), StringComparison.CurrentCultureIgnoreCase))
				return this.加える(名前, 詳細内容, IconPConverter.ConvertIcon(画像ファイル名).IconImage);
			else
				return this.加える(名前, 詳細内容, ImagePConverter.ConvertImage(画像ファイル名));
		}
		#endregion
		#region 名前を
		[自分へ]
		[動詞("加える","追加")]
		public リストビュー項目 加える(
			[という][省略] PLiteral 名前,
			[を] string 内容) {
			// Without a name, the content becomes the item's Name, which is the key 消す(string)
			// uses. Example: 加える(null, "りんご") can later be removed with 消す("りんご").
			string 項目名 = 名前 == null ? 内容 : ((string) 名前);
			リストビュー項目 R = new リストビュー項目(内容);
			R.Name = 項目名;
			this.Items.Add(R);
			return R;
		}
		[自分へ]
		[動詞("加える","追加")]
		public リストビュー項目 加える(
			[という][省略] PLiteral 名前,
			[を] string[] 詳細内容) {
			// Without a name, the first detail text becomes the key, taken only when the array is
			// non-empty.
			string 項目名 = 名前 == null && 詳細内容.Length != 0
				? 詳細内容[0]
				: (string) 名前;
			リストビュー項目 R = new リストビュー項目(詳細内容);
			R.Name = 項目名;
			this.Items.Add(R);
			return R;
		}
		#endregion

		#region 項目を
		[自分へ]
		[動詞("加える","追加")]
		public void 加える([を] リストビュー項目 項目) {
			// ListView throws ArgumentException if the item already belongs to a list view.
			this.Items.Add(項目);
		}
		#endregion
		#region 一括追加
		[自分へ]
		[動詞("一括追加")]
		public リストビュー項目[] 一括追加(
			[を] string[] 内容,
			[で] System.Drawing.Icon アイコン) {
			// All items are added first, and then each one gets the same image.
			リストビュー項目[] R = this.一括追加(内容);

			if (アイコン != null) {
				foreach (リストビュー項目 項目 in R)
					this.アイコンを設定(アイコン, 項目);
			}

			return R;
		}
		[自分へ]
		[動詞("一括追加")]
		public リストビュー項目[] 一括追加(
			[を] string[] 内容,
			[で] System.Drawing.Image 画像) {
			リストビュー項目[] R = this.一括追加(内容);

			if (画像 != null) {
				foreach (リストビュー項目 項目 in R)
					this.アイコンを設定(画像, 項目);
			}

			return R;
		}
		[自分へ]
		[動詞("一括追加")]
		public リストビュー項目[] 一括追加(
			[を] string[] 内容,
			[で] string 画像ファイル名) {
			リストビュー項目[] R = this.一括追加(内容);

			// A null file name adds the items with no image. Otherwise the file is loaded once and
			// the same loaded object is used for every item.
			if (画像ファイル名 != null) {
				if (System.IO.Path.GetExtension(画像ファイル名).Equals(FileExtensions.af(), StringComparison.CurrentCultureIgnoreCase)) {
					var icoA = IconPConverter.ConvertIcon(画像ファイル名).IconImage;
					foreach (リストビュー項目 項目 in R)
						this.アイコンを設定(icoA, 項目);
				} else {
					var imgA = ImagePConverter.ConvertImage(画像ファイル名);
					foreach (リストビュー項目 項目 in R)
						this.アイコンを設定(imgA, 項目);
				}
			}

			return R;
		}
		[説明("リストビューへ項目を追加します")]
		[自分へ]
		[動詞("一括追加")]
		public リストビュー項目[] 一括追加([を] string[] 内容) {
			// Each string becomes a one-column item, and all of them go in with one AddRange call.
			リストビュー項目[] R = new リストビュー項目[内容.Length];

			for (int i=0; i<内容.Length; i++) {
				リストビュー項目 項目 = new リストビュー項目(内容[i]);
				R[i] = 項目;
			}

			var c = this.Items;
			var B = R;

			c.AddRange(B);

			return R;
		}
		[自分へ]
		[動詞("一括追加")]
		public void 一括追加([を] リストビュー項目[] 項目一覧)
		{
			var c = this.Items;
			var 配列 = 項目一覧;

			c.AddRange(配列);
		}
		#endregion
		#region 挿入
		#region 挟むでは、

		/// <summary>
		/// The number is 1-based: 1 inserts at the top and Count + 1 appends. Any other value
		/// outside that range throws ArgumentOutOfRangeException. The image overloads insert first
		/// and then set the image.
		/// </summary>
		[動詞("挟む")]
		public リストビュー項目 挟む([自分序数詞("番","へ")] int 番号, [という][省略] PLiteral 名前, [を] string 内容, [で] System.Drawing.Icon アイコン) {
			リストビュー項目 R = this.挟む(番号, 名前, 内容);

			if (アイコン != null) this.アイコンを設定(アイコン, R);

			return R;
		}
		[動詞("挟む")]
		public リストビュー項目 挟む([自分序数詞("番","へ")] int 番号, [という][省略] PLiteral 名前, [を] string[] 詳細内容, [で] System.Drawing.Icon アイコン) {
			リストビュー項目 R = this.挟む(番号, 名前, 詳細内容);

			if (アイコン != null) this.アイコンを設定(アイコン, R);

			return R;
		}
		[動詞("挟む")]
		public リストビュー項目 挟む([自分序数詞("番","へ")] int 番号, [という][省略] PLiteral 名前, [を] string 内容, [で] System.Drawing.Image 画像) {
			リストビュー項目 R = this.挟む(番号, 名前, 内容);

			if (画像 != null) this.アイコンを設定(画像, R);

			return R;
		}
		[動詞("挟む")]
		public リストビュー項目 挟む([自分序数詞("番","へ")] int 番号, [という][省略] PLiteral 名前, [を] string 内容, [で] string 画像ファイル名) {
			// Picks the icon or image loader by file extension, the same way 加える does.
			if (System.IO.Path.GetExtension(画像ファイル名).Equals(FileExtensions.af(), StringComparison.CurrentCultureIgnoreCase))
				return this.挟む(番号, 名前, 内容, IconPConverter.ConvertIcon(画像ファイル名).IconImage);
			else
				return this.挟む(番号, 名前, 内容, ImagePConverter.ConvertImage(画像ファイル名));
		}
		[動詞("挟む")]
		public リストビュー項目 挟む([自分序数詞("番","へ")] int 番号, [という][省略] PLiteral 名前, [を] string[] 詳細内容, [で] System.Drawing.Image 画像) {
			リストビュー項目 R = this.挟む(番号, 名前, 詳細内容);

			if (画像 != null) this.アイコンを設定(画像, R);

			return R;
		}
		[動詞("挟む")]
		public リストビュー項目 挟む([自分序数詞("番","へ")] int 番号, [という][省略] PLiteral 名前, [を] string[] 詳細内容, [で] string 画像ファイル名) {
			if (System.IO.Path.GetExtension(画像ファイル名).Equals(FileExtensions.af(), StringComparison.CurrentCultureIgnoreCase))
				return this.挟む(番号, 名前, 詳細内容, IconPConverter.ConvertIcon(画像ファイル名).IconImage);
			else
				return this.挟む(番号, 名前, 詳細内容, ImagePConverter.ConvertImage(画像ファイル名));
		}
		[説明("指定した位置やリストビューの項目を挿入します")]
		[動詞("挟む")]
		public リストビュー項目 挟む([自分序数詞("番", "へ")] int 番号, [という][省略] PLiteral 名前, [を] string 内容) {
			// As in 加える, the content doubles as the key when no name is given.
			string 項目名 = 名前 == null ? 内容 : ((string) 名前);
			リストビュー項目 R = new リストビュー項目(内容);
			R.Name = 項目名;
			this.Items.Insert(番号 - 1, R);
			return R;
		}
		[説明("指定した位置やリストビューの項目を挿入します")]
		[動詞("挟む")]
		public リストビュー項目 挟む([自分序数詞("番","へ")] int 番号, [という][省略] PLiteral 名前, [を] string[] 詳細内容) {
			// Without a name, the first detail text becomes the key.
			string 項目名 = 名前 == null ? 詳細内容[0] : ((string) 名前);
			リストビュー項目 R = new リストビュー項目(詳細内容);
			R.Name = 項目名;
			this.Items.Insert(番号 - 1, R);
			return R;
		}
		[動詞("挟む")]
		public void 挟む([自分序数詞("番","へ")] int 番号, [を] リストビュー項目 項目) {
			// Inserts at the 1-based position, converted to a 0-based index.
			this.Items.Insert(番号 - 1, 項目);
		}
		#endregion
		#endregion
		#endregion
		#region 見出しを


		[自分へ]
		[補語("見出しを")]
		[動詞("追加","加える")]
		public リストビュー見出し 見出しを加える(
			[という] string 見出し名) {
			// The new column is appended to the right of any existing columns.
			リストビュー見出し R = new リストビュー見出し(見出し名);
			this.Columns.Add(R);
			return R;
		}
		#endregion
		#region アイコンを
		/// <summary>
		/// Attaches the image lists before assigning ImageIndex, so the index refers to lists the
		/// control already uses. The same index serves both the large and small lists.
		/// </summary>
		private void アイコンを設定(System.Drawing.Icon i, リストビュー項目 j)
		{
			this.ApplyImageLists();

			j.ImageIndex = 大アイコンリスト.GetOrAddIcon(i);
		}

		private void アイコンを設定(System.Drawing.Image i, リストビュー項目 j)
		{
			this.ApplyImageLists();

			j.ImageIndex = 大アイコンリスト.GetOrAddImage(i);
		}

		/// <summary>
		/// Assigns a list only where the slot is null, so a list set elsewhere is kept. FindForm
		/// returns null when the control is not on a form.
		/// </summary>
		internal void ApplyImageLists()
		{
			if (LargeImageList == null)
				LargeImageList = 大アイコンリスト.BigImageList;
			if (SmallImageList == null)
				SmallImageList = 大アイコンリスト.SmallImageList;
			大アイコンリスト.ApplyAutoScale(this.FindForm());
		}
		#endregion
		#region 消す

		[説明("指定した項目を消します")]
		[自分から]
		[動詞("消す","削除")]
		public void 消す([を] string 名前) {
			// RemoveByKey removes the first item whose Name matches, and does nothing when no item
			// matches.
			this.Items.RemoveByKey(名前);
		}

		[説明("指定した項目を消します")]
		[動詞("消す","削除")]
		public void 消す([自分序数詞("番","を")] int 番号) {
			// Converts the 1-based number to a 0-based index.
			this.Items.RemoveAt(番号 - 1);
		}

		[説明("指定した項目を消します")]
		[自分から]
		[動詞("消す","削除")]
		public void 消す([を] リストビュー項目 項目)
		{
			this.Items.Remove(項目);
		}
		#endregion

		#region すべて
		[説明("項目をすべて削除します")]
		[自分を]
		[動詞("すべて消す","クリア")]
		public void すべて消す() {
			this.Items.Clear();
		}
		#endregion

		#region 探す

		[説明("項目から指定した見出しを探します")]
		[自分から]
		[動詞("検索","探す")]
		public int[] 探す([を] string 内容) {
			// Searches only each item's main text, not its subitems, using IndexOf, which follows
			// the current culture. Matches come back as 1-based numbers. Example: "apple",
			// "grape", "lemon" searched for "ap" gives {1, 2}. An empty search string matches
			// every item.
			var intsR = new List<int>();
			foreach (ListViewItem item in Items)
			{
				if (item.Text.IndexOf(内容) != -1)
					intsR.Add(item.Index + 1);
			}
			return intsR.ToArray();
		}

		#endregion

		#region 編集
		[説明("項目の見出しを編集します")]
		[自分を]
		public void 編集() {
			// Edits the first selected item, if any. BeginEdit throws InvalidOperationException
			// unless LabelEdit is on.
			if (SelectedItems.Count != 0)
				SelectedItems[0].BeginEdit();
		}
		#endregion

		#region 一時的に描画を抑制する
		#region 変更開始
		[説明("項目の操作を行うために一時的に描画を抑制します")]
		[自分を]
		public void 更新開始() {
			// Each call needs a matching 更新終了; the control repaints only after every BeginUpdate
			// has been closed by an EndUpdate.
			this.BeginUpdate();
		}
		#endregion
		#region 変更終了
		[説明("「変更開始」手順で一時的に停止した描画の抑制を解除します")]
		[自分を]
		public void 更新終了() {
			this.EndUpdate();
		}
		#endregion
		#endregion

		#region 並び替え
		#region 昇順に並べ替える

		[説明("項目を並べ替えます")]
		[補語("昇順に")]
		[並べ替える動詞]
		public void 昇順に並べ替える([自分序数詞("番","を")] int 列番号) {
			// Accepts column numbers from 1 to Columns.Count, so with no columns every number
			// throws. The message joins the FileExtensions.ag() value and the number.
			if (列番号 < 1 || this.Columns.Count < 列番号)
				throw new ArgumentException(FileExtensions.ag() + 列番号);

			// Assigning ListViewItemSorter already makes ListView sort with the sorter's old
			// settings. The explicit Sort after updating the order and column is what applies the
			// new ones. Example: 列番号 2 sorts by the second subitem, index 1.
			this.ListViewItemSorter = 列並べ替え;
			列並べ替え.SetSortOrder(SortOrder.Ascending);
			列並べ替え.SetSortColumn(列番号 - 1);
			this.Sort();
		}
		#endregion
		#region 降順に並べ替える

		[説明("項目を並べ替えます")]
		[補語("降順に")]
		[並べ替える動詞]
		public void 降順に並べ替える([自分序数詞("番","を")] int 列番号) {
			if (列番号 < 1 || this.Columns.Count < 列番号)
				throw new ArgumentException(FileExtensions.ag() + 列番号);

			// Same steps as the ascending sort, but with the order set to Descending.
			this.ListViewItemSorter = 列並べ替え;
			列並べ替え.SetSortOrder(SortOrder.Descending);
			列並べ替え.SetSortColumn(列番号 - 1);
			this.Sort();
		}
		#endregion
		#region 並べ替える
		[説明("項目を並べ替えます")]
		[並べ替える動詞]
		public void 並べ替える(
			[自分序数詞("番","を")] int 列番号,
			[で] PDelegate 比較手順, IScope scope) {
			// Accepts the same column range as the fixed sorts.
			if (列番号 < 1 || this.Columns.Count < 列番号)
				throw new ArgumentException(FileExtensions.ag() + 列番号);

			// A new sorter is built on each call, with the default Ascending order. Its column is
			// set before installing it, so the sort triggered by the assignment already uses that
			// column. The script procedure runs once for every comparison.
			var 並べ替えクラス = new CustomColumnSorter(比較手順, scope);
			並べ替えクラス.SetSortColumn(列番号 - 1);
			this.ListViewItemSorter = 並べ替えクラス;
			this.Sort();
		}
		#endregion

		#endregion

		#endregion

		#region IObjectCollection メンバ

		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			// Looks up a child control by key and returns false if it is missing or does not
			// implement ILanderoClass.
			if (Controls.ContainsKey(key))
				value = Controls[key] as ILanderoClass;
			else
				value = null;
			return value != null;
		}

		#endregion
		#region IObjectContainer メンバ

		/// <summary>
		/// Implemented explicitly, so this member is reached only through an IObjectContainer
		/// reference.
		/// </summary>
		string IObjectContainer.Name { get { return Name; } }

		#endregion

		[非生成]
		public object[] 子部品一覧 {
			get {
				// Returns a copy of the child-control collection, so changing the array does not
				// add or remove controls.
				object[] コントロールR = new object[Controls.Count];
				Controls.CopyTo(コントロールR, 0);
				return コントロールR;
			}
		}

		#region ILanderoClass メンバ

		[設定項目]
		public ListViewItem this[番目 ordinal]
		{
			// ordinal.Index is 1-based, so 1 gives the first item. The item is returned as a plain
			// ListViewItem without a cast.
			get { return Items[ordinal.Index - 1]; }
		}

		#endregion
	}

}
