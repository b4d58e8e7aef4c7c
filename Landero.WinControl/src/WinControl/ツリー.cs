/*
 * Wraps the WinForms TreeView as a Landero component whose verb methods (加える, 挟む, 消す, 探す) add,
 * insert, remove and find items. The 加える overloads form a chain: a file name is turned into an
 * Image or Icon, that overload calls the name-and-content overload, which builds the node with
 * CreateItem and then attaches it to the root or to a named root-level item. Images and icons are
 * stored in one shared プロデル画像リスト, whose ImageList is attached to the control the first time an
 * index is requested. Most TreeView events are overridden to run the base handler first and then
 * raise a matching Landero event with wrapped arguments.
 */
namespace Landero.WinControl
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Landero;

/// <summary>
/// Key-based lookups in this class (加える with a target, 消す, 探す, TryGeyValue) search only the
/// root-level Nodes collection, not descendants.
/// </summary>
[Landero.説明("項目を木構造で表す部品です")]
[Landero.種類(DocUrl="/wincontrol/treeview.htm")]
    [Landero.コード出力("", false)]
[System.ComponentModel.ToolboxItem(false)]
[ToolboxBitmap(typeof(TreeView))]
[System.ComponentModel.DefaultEvent("選択された")]
public class ツリー : TreeView, ILanderoClass, IObjectContainer,IObjectCollection
    {
        /// <summary>
        /// Delegates to the three-argument overload, then sets the image only when one was given,
        /// so a null image leaves the node's default image index unchanged.
        /// </summary>
        [Landero.動詞("加える","追加")]
        public ツリー項目 加える([Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,
            [Landero.へ]PLiteral 対象,[Landero.で]Image 画像)
        {
            ツリー項目 項目 = 加える(名前,内容,対象);
            if (画像 != null) {
                SetImage(項目, 画像);
            }
            return 項目;
        }
        [Landero.動詞("加える","追加")]
        public ツリー項目 加える([Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,[Landero.へ]PLiteral 対象,[Landero.で]Icon アイコン)
        {
            ツリー項目 項目 = 加える(名前,内容,対象);
            if (アイコン != null) {
                SetIcon(項目, アイコン);
            }
            return 項目;
        }
        [Landero.動詞("加える","追加")]
        public ツリー項目 加える([Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,[Landero.へ]PLiteral 対象,[Landero.で]string 画像ファイル名)
        {
            // Path.GetExtension includes the leading dot, and the match ignores case, so an
            // upper-case extension still takes the icon branch; any other extension goes through
            // ImagePConverter.
            if (Path.GetExtension(画像ファイル名).Equals(FileExtensions.af(), StringComparison.CurrentCultureIgnoreCase)) {
              return 加える(名前,内容,対象,(IconPConverter.ConvertIcon(画像ファイル名).IconImage));
        }
            else {
              return 加える(名前,内容,対象,(ImagePConverter.ConvertImage(画像ファイル名)));
            }
        }
        [Landero.説明("ツリーの最後へ項目を追加します")]
        [Landero.動詞("加える", "追加")]
        public ツリー項目 加える([Landero.という][Landero.省略] PVariableName 名前, [Landero.を][Landero.省略] string 内容,
            [Landero.へ]PLiteral 対象)
        {
            // The node is created before the target lookup, so when the target is missing the
            // exception is thrown and the new node is left unattached.
            ツリー項目 ノード = CreateItem(名前, 内容);
            加える(ノード, 対象);
            return ノード;
        }
        [Landero.動詞("加える","追加")]
        public void 加える([Landero.を]ツリー項目 項目, [Landero.へ]PLiteral 対象)
        {
            // TreeNodeCollection.ContainsKey checks only this collection, so 対象 must name a
            // root-level item; a grandchild's name is not found and leads to the exception below.
            if (Nodes.ContainsKey((string)対象))
            {
                Nodes[(string)対象].Nodes.Add(項目);
                return;
            }
            // The message is the target name followed by the text from FileExtensions.aG().
            throw new LanderoException((string)対象 + FileExtensions.aG());
        }
        /// <summary>
        /// The 自分へ overloads mirror those above but add the new item directly to the root instead
        /// of under a named target.
        /// </summary>
        [Landero.自分へ]
        [Landero.動詞("加える","追加")]
        public ツリー項目 加える([Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,[Landero.で]Image 画像)
        {
            ツリー項目 項目 = 加える(名前,内容);
            if (画像 != null) {
                SetImage(項目, 画像);
            }
            return 項目;
        }
        [Landero.自分へ]
        [Landero.動詞("加える","追加")]
        public ツリー項目 加える([Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,[Landero.で]Icon アイコン)
        {
            ツリー項目 項目 = 加える(名前,内容);
            if (アイコン != null) {
                SetIcon(項目, アイコン);
            }
            return 項目;
        }
        [Landero.説明("ツリーの最後へ項目を追加します")]
        [Landero.自分へ]
        [Landero.動詞("加える","追加")]
        public ツリー項目 加える([Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,[Landero.で]string 画像ファイル名)
        {
            if (Path.GetExtension(画像ファイル名).Equals(FileExtensions.af(), StringComparison.CurrentCultureIgnoreCase)) {
              return 加える(名前,内容,(IconPConverter.ConvertIcon(画像ファイル名).IconImage));
            }
            else {
              return 加える(名前,内容,(ImagePConverter.ConvertImage(画像ファイル名)));
            }
        }
        [Landero.自分へ]
        [Landero.動詞("加える","追加")]
        public ツリー項目 加える([Landero.という][Landero.省略] PVariableName 名前, [Landero.を][Landero.省略] string 内容)
        {
            // Each call appends at the end of the root list unless 並べ替え is on, in which case
            // TreeView places it in sorted order.
            ツリー項目 ノード = CreateItem(名前, 内容);
            Nodes.Add(ノード);
            return ノード;
        }
        [Landero.自分へ]
        [Landero.動詞("加える","追加")]
        public void 加える([Landero.を]ツリー項目 項目)
        {
            Nodes.Add(項目);
        }
        [Landero.説明("ツリーの任意の位置に項目を挿入します")]
        [Landero.動詞("挟む")]
        public ツリー項目 挟む([Landero.へ]ツリー項目 対象,[Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,[Landero.で]Icon アイコン)
        {
            // The insertion position is decided by ツリー項目.挟む on the target item; this overload and
            // the three below only forward to it.
            return 対象.挟む(名前, 内容, アイコン);
        }
        [Landero.説明("ツリーの任意の位置に項目を挿入します")]
        [Landero.動詞("挟む")]
        public ツリー項目 挟む([Landero.へ]ツリー項目 対象,[Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,[Landero.で]Image 画像)
        {
            return 対象.挟む(名前, 内容, 画像);
        }
        [Landero.説明("ツリーの任意の位置に項目を挿入します")]
        [Landero.動詞("挟む")]
        public ツリー項目 挟む([Landero.へ]ツリー項目 対象,[Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容,[Landero.で]string 画像ファイル名)
        {
            return 対象.挟む(名前, 内容, 画像ファイル名);
        }
        [Landero.説明("ツリーの任意の位置に項目を挿入します")]
        [Landero.動詞("挟む")]
        public ツリー項目 挟む([Landero.へ]ツリー項目 対象,[Landero.という][Landero.省略] PVariableName 名前,[Landero.を][Landero.省略] string 内容)
        {
            return 対象.挟む(名前, 内容);
        }
        /// <summary>
        /// Setting SelectedImageIndex to the same value keeps the item's picture unchanged when it
        /// is selected, instead of switching to the tree's default selected image.
        /// </summary>
        internal void SetImage(ツリー項目 ツリー項目, Image 画像) {
            ツリー項目.ImageIndex = GetImageIndex(画像);
            ツリー項目.SelectedImageIndex = ツリー項目.ImageIndex;
        }
        /// <summary>
        /// On the first request the image list is sized for the containing form and attached; later
        /// calls reuse it, and GetOrAddImage returns the index of the image in the shared list.
        /// </summary>
        internal int GetImageIndex(Image 画像) {
            if (ImageList == null) {
                アイコンリスト.ScaleImageSize(FindForm());
                ImageList = アイコンリスト.GetImageList();
            }
            return アイコンリスト.GetOrAddImage(画像);
        }
        internal void SetIcon(ツリー項目 ツリー項目, Icon 画像) {
            ツリー項目.ImageIndex = GetIconIndex(画像);
            ツリー項目.SelectedImageIndex = ツリー項目.ImageIndex;
        }
        /// <summary>
        /// Same lazy attachment as GetImageIndex, but the icon goes through GetOrAddIcon.
        /// </summary>
        internal int GetIconIndex(Icon 円) {
            if (ImageList == null) {
                アイコンリスト.ScaleImageSize(FindForm());
                ImageList = アイコンリスト.GetImageList();
            }
            return アイコンリスト.GetOrAddIcon(円);
        }

        /// <summary>
        /// Reads straight from アイコンリスト, so it works even while アイコン表示 is off; 番号 is a zero-based
        /// index as stored in ImageIndex.
        /// </summary>
        internal Image GetImage(int 番号) {
          return アイコンリスト.GetImageList().Images[番号];
        }
        internal Icon GetIcon(int 番号) {
          return アイコンリスト.FindIconByIndex(番号);
        }
        [Landero.説明("ツリーから項目を削除します")]
        [Landero.自分から]
        [Landero.動詞("消す","削除")]
        public void 消す([Landero.を]string 名前)
        {
            // Removes the first root-level item whose key matches; if no item matches, nothing
            // happens.
            Nodes.RemoveByKey(名前);
        }
        [Landero.説明("ツリーから項目を削除します")]
        [Landero.動詞("消す","削除")]
        public void 消す([Landero.自分序数詞("番","を")] int 番号)
        {
            // 番号 is one-based: 1 removes the first root item, while 0 or a number above 個数 gives
            // an index outside the collection and TreeNodeCollection throws.
            Nodes.RemoveAt(番号 - 1);
        }
        [Landero.説明("ツリーから項目を削除します")]
        [Landero.自分から]
        [Landero.動詞("消す","削除")]
        public void 消す([Landero.を]ツリー項目 項目)
        {
            Nodes.Remove(項目);
        }
        [Landero.説明("ツリーの項目をすべて削除します")]
        [Landero.自分を]
        [Landero.動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            Nodes.Clear();
        }
        [Landero.説明("指定したツリー項目が何番目であるかを表します")]
        [Landero.自分から]
        [Landero.動詞("探す", "検索")]
        public int 探す([Landero.を]string 名前)
        {
            // The one-based position matches 消す(int): the first root item gives 1, and a missing
            // name gives IndexOfKey's -1 plus 1, which is 0.
            return Nodes.IndexOfKey(名前) + 1;
        }
        [Landero.説明("描画を抑制します")]
        [Landero.自分を]
        public void 更新開始()
        {
            // Must be paired with 更新終了; BeginUpdate calls nest, and drawing resumes only after the
            // matching EndUpdate.
            BeginUpdate();
        }
        [Landero.説明("描画の抑制を解除します")]
        [Landero.自分を]
        public void 更新終了()
        {
            EndUpdate();
        }

        internal static ツリー項目 CreateItem(PVariableName 名前, string 内容) {
            // Name is the lookup key; with no name it falls back to the content, so 加える with 内容
            // "A" and no name can later be found by 探す("A") or removed by 消す("A").
            return new ツリー項目 { Name = (名前 == null ? 内容 : (string)名前), Text = 内容 };
        }
        [Landero.説明("項目の見出しを編集後")]
        public event LanderoEventHandler 編集後;
        [Landero.説明("項目の見出しを編集前")]
        public event LanderoEventHandler 編集前;
        [Landero.説明("項目を展開する直前")]
        public event LanderoEventHandler 展開前;
        [Landero.説明("項目を展開された後")]
        public event LanderoEventHandler 展開後;
        [Landero.説明("項目を折りたたむ直前")]
        public event LanderoEventHandler 折りたたみ前;
        [Landero.説明("項目を折りたたんだ直後")]
        public event LanderoEventHandler 折りたたみ後;
        [Landero.説明("項目が選択する直前")]
        public event LanderoEventHandler 選択する;
        [Landero.説明("項目が選択された直後")]
        public event LanderoEventHandler 選択された;
        /// <summary>
        /// Unlike the other events this one uses System.EventHandler, although it is still raised
        /// with wrapped cancel arguments.
        /// </summary>
        [Landero.説明("チェックする直前")]
        public event System.EventHandler チェックする;
        [Landero.説明("チェックされた直後")]
        public event LanderoEventHandler チェックされた;
        [Landero.説明("ドラッグされた時")]
        public event LanderoEventHandler ドラッグされた;
        /// <summary>
        /// Shared by every add method and by アイコン一覧, so an image added once is reused by index for
        /// later items.
        /// </summary>
        private プロデル画像リスト アイコンリスト = new プロデル画像リスト();
        [Landero.説明("根の直下にある項目数")]
        [Landero.非生成]
        public int 個数
        {
            get
            {
                // Counts root items only; children of those items are not included.
                return Nodes.Count;
            }
        }
        [Landero.説明("アイコンの透明となる色")]
        [System.ComponentModel.Category("Appearance")]
        public Color 透明色 {
          get { return アイコンリスト.透明色; }
          // Passed straight to the image list, which owns the transparent colour.
          set { アイコンリスト.透明色 = value; }
        }
        [Landero.説明("選択している項目の内容")]
        [Landero.非生成]
        public ツリー項目 選択項目
        {
            get
            {
                // The as cast gives null both when nothing is selected and when the selected node
                // is a plain TreeNode rather than a ツリー項目.
                return this.SelectedNode as ツリー項目;
            }
            set
            {
                SelectedNode = value;
            }
        }
        [Landero.説明("選択している項目の内容")]
        [Landero.非生成]
        public string 選択内容
        {
            get
            {
                if (SelectedNode == null)
                {
                    return null;
                }
                return SelectedNode.Text;
            }
            // Writes through SelectedNode, so a selection has to exist before setting this.
            set
            {
                SelectedNode.Text = value;
            }
        }
        [Landero.説明("ツリーの状態を配列で表します")]
        public string[] 一覧
        {
            get
            {
                // Only root items are listed, and a root item's FullPath is just its Text, so
                // roots "A" and "B" with children give {"A", "B"}.
                string[] strDIR = new string[Nodes.Count];
                for (int i = 0; i < Nodes.Count; i++)
                {
                    strDIR[i] = Nodes[i].FullPath;
                }
                return strDIR;
            }
            set
            {
                TreeNode[] dir;
                dir = new TreeNode[value.Length];

                for (int i = 0; i < value.Length; i++)
                {
                    // Each element becomes a new root item with Text only; Name is not set, so
                    // these items cannot be found through the name-based methods.
                    dir[i] = new ツリー項目();
                    dir[i].Text = value[i];
                }
                // Clearing first replaces the whole tree, children included, with the new flat
                // list.
                Nodes.Clear();
                Nodes.AddRange(dir);
            }
        }
        [Landero.説明("ツリーの枠の形")]
        [System.ComponentModel.Category("Appearance")]
        public BorderStyle 枠
        {
            get
            {
                return BorderStyle;
            }
            set
            {
                BorderStyle = value;
            }
        }
        [Landero.説明("ツリーの項目にチェックボックスを表示するかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool チェックボックス
        {
            get
            {
                return CheckBoxes;
            }
            set
            {
                CheckBoxes = value;
            }
        }
        [Landero.説明("ツリーを選択した際に帯状に表示するかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool 帯選択
        {
            get
            {
                return FullRowSelect;
            }
            set
            {
                FullRowSelect = value;
            }
        }
        [Landero.説明("ツリーの項目の文字の色")]
        [System.ComponentModel.Category("Appearance")]
        public Color 文字色
        {
            get
            {
                return ForeColor;
            }
            set
            {
                ForeColor = value;
            }
        }
        [Landero.説明("他の部品が選択されているときもツリーの選択状態を表示するかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool 選択表示
        {
            get
            {
                // Inverted because HideSelection means the opposite: 選択表示 true sets HideSelection
                // false.
                return !HideSelection;
            }
            set
            {
                HideSelection = !value;
            }
        }
        [Landero.説明("項目にマウスカーソルが置かれたときに強調するかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool 強調表示
        {
            get
            {
                return HotTracking;
            }
            set
            {
                HotTracking = value;
            }
        }
        [Landero.説明("ツリーの階層の幅")]
        [System.ComponentModel.Category("Appearance")]
        public int 段落幅
        {
            get
            {
                return Indent;
            }
            set
            {
                Indent = value;
            }
        }
        [Landero.説明("項目の高さ")]
        [System.ComponentModel.Category("Appearance")]
        public int 項目高さ
        {
            get
            {
                return ItemHeight;
            }
            set
            {
                ItemHeight = value;
            }
        }
        [Landero.説明("項目の見出しを変更できるようにするかどうか")]
        [System.ComponentModel.Category("Behavior")]
        public bool 名前編集
        {
            get
            {
                return LabelEdit;
            }
            set
            {
                LabelEdit = value;
            }
        }
        [Landero.説明("ツリーの階層を表す際に階層の区切りとして使う記号")]
        public string 区切り文字
        {
            get
            {
                // This separator is what TreeNode.FullPath puts between levels, and therefore what
                // 一覧 uses.
                return PathSeparator;
            }
            set
            {
                PathSeparator = value;
            }
        }
        [Landero.説明("必要に応じてスクロールバーを表示するかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool スクロールバー
        {
            get
            {
                return Scrollable;
            }
            set
            {
                Scrollable = value;
            }
        }
        [Landero.説明("階層を罫線で結ぶかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool 階層罫線
        {
            get
            {
                return ShowLines;
            }
            set
            {
                ShowLines = value;
            }
        }
        [Landero.説明("項目の横にある階層を展開するための+ボタンを表示するかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool 展開ボタン
        {
            get
            {
                return ShowPlusMinus;
            }
            set
            {
                ShowPlusMinus = value;
            }
        }
        [Landero.説明("ツリーの根元となる項目に罫線を引くかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool 根元罫線
        {
            get
            {
                return ShowRootLines;
            }
            set
            {
                ShowRootLines = value;
            }
        }
        [Landero.説明("ツリーの項目を並べ替えるかどうか")]
        [System.ComponentModel.Category("Behavior")]
        [Landero.設定項目("並べ替え", "並び替え")]
        public bool 並べ替え
        {
            get
            {
                return Sorted;
            }
            set
            {
                // Turning this on makes TreeView sort the existing items and keep later additions
                // in order.
                Sorted = value;
            }
        }
        [Landero.説明("ツリーの一番先頭の項目を取得します")]
        [Landero.非生成]
        public ツリー項目 先頭項目
        {
            get
            {
                // TopNode is the first item visible in the scrolled view, not necessarily the
                // first root item; the cast gives null for a plain TreeNode.
                return this.TopNode as ツリー項目;
            }
        }
        [Landero.説明("一画面で表示できるツリーの数を取得します")]
        [Landero.非生成]
        public int 同時表示可能数
        {
            get
            {
                return VisibleCount;
            }
        }
        public プロデル画像リスト アイコン一覧 {
          get { return アイコンリスト; }
        }
        public bool アイコン表示 {
          get { return ImageList != null; }
          set {
            // Turning this off only detaches the list; アイコンリスト keeps its images, and turning it
            // back on reattaches the same list without rescaling it.
            ImageList = value ? アイコンリスト.GetImageList() : null;
          }
        }
        [Landero.除外]
        public bool TryGeyValue(string key, out ILanderoClass value)
        {
            // Root-level lookup only; when the key exists but the node is not an ILanderoClass,
            // value is null and the method returns false.
            if (Nodes.ContainsKey(key))
            {
                value = Nodes[key] as ILanderoClass;
            }
            else
            {
                value = null;
            }
            return value != null;
        }
        /// <summary>
        /// Explicit implementation that exposes the control's Name through IObjectContainer.
        /// </summary>
        string IObjectContainer.Name => Name;
        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            // The base call comes first in each override so the standard TreeView event handlers
            // run before the Landero event, and the Landero event is raised only when it has
            // subscribers.
            base.OnBeforeCheck(e);
            if (this.チェックする != null)
            {
                // The cancel-event wrapper is built from e itself, so the same TreeView arguments
                // reach the handler.
                this.チェックする(this, new ツリービューキャンセルイベント情報(e));
            }
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (this.チェックされた != null)
            {
                this.チェックされた(this, new ツリービューイベント情報(e));
            }
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (this.折りたたみ後 != null)
            {
                this.折りたたみ後(this, new ツリービューイベント情報(e));
            }
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            if (this.折りたたみ前 != null)
            {
                this.折りたたみ前(this, new ツリービューキャンセルイベント情報(e));
            }
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (this.展開前 != null)
            {
                this.展開前(this, new ツリービューキャンセルイベント情報(e));
            }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (this.展開後 != null)
            {
                this.展開後(this, new ツリービューイベント情報(e));
            }
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            if (this.編集前 != null)
            {
                this.編集前(this, new ツリービュー編集イベント情報(e));
            }
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            if (this.編集後 != null)
            {
                this.編集後(this, new ツリービュー編集イベント情報(e));
            }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (this.選択する != null)
            {
                this.選択する(this, new ツリービューキャンセルイベント情報(e));
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (this.選択された != null)
            {
                this.選択された(this, new ツリービューイベント情報(e));
            }
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (this.ドラッグされた != null)
            {
                // Drag arguments are wrapped in LanderoItemDragEventArgs before being passed on,
                // as the other events do with their own wrappers.
                this.ドラッグされた(this, new LanderoItemDragEventArgs(e));
            }
        }
        [Landero.非生成]
        public object[] 子部品一覧
        {
            get
            {
                // Returns a new array of the root items at the moment of the call, so later
                // changes to the tree do not change an array already returned.
                object[] items = new object[Nodes.Count];
                Nodes.CopyTo(items, 0);
                return items;
            }
        }
    }
}
