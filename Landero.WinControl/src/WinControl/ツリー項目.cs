/*
 * A tree node that wraps the WinForms TreeNode with Japanese-named operations for adding,
 * inserting, removing, expanding and editing child items, plus property aliases over the base
 * node. The add and insert overloads form a chain: a file name is turned into an Image or icon
 * image, that overload builds the node through the name-and-content overload, and that one calls
 * ツリー.CreateItem and then Nodes.Add or Nodes.Insert. Images and icons are not stored on the node.
 * The owning ツリー (親ツリー) registers them and hands back an ImageIndex, so those calls need this node
 * to be attached to a ツリー. Positions passed in or read out as 番号 are 1-based and are turned into
 * 0-based collection indices.
 */
using Landero;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Landero.WinControl
{
    /// <summary>
    /// ツリーの項目を表します
    /// </summary>
    [説明("ツリーの項目を表します")]
    [種類(DocUrl = "/wincontrol/treenode.htm")]
    [ToolboxItem(false)]
    [コード出力("", false), メインスレッド]
    public class ツリー項目 : TreeNode, ILanderoClass, IObjectContainer, IObjectCollection
    {
        #region-3コンストラクタ-

        /// <summary>
        /// 新しくツリー項目を作成します
        /// </summary>
        public ツリー項目() { }

        #endregion-3コンストラクタ-

        #region-8動作-

        #region-9追加-

        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="画像">項目に表示する画像</param>
        [説明("ツリー項目へさらに子の項目を追加します")]
        [自分へ, 動詞("加える", "追加")]
        public ツリー項目 加える([という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] Image 画像)
        {
            // The child is created and attached first, so a null image still leaves a plain item
            // in place and the item is returned either way.
            ツリー項目 項目 = 加える(名前, 内容);

            if (画像 != null)
            {
                // The image is registered through this node's own tree, which requires this node
                // to already sit in a ツリー; otherwise 親ツリー is null and the call throws.
                this.親ツリー.SetImage(項目, 画像);
            }
            return 項目;
        }
        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="アイコン">項目に表示するアイコン</param>
        [説明("ツリー項目へさらに子の項目を追加します")]
        [自分へ, 動詞("加える", "追加")]
        public ツリー項目 加える([という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] Icon アイコン)
        {
            var 項目 = 加える(名前, 内容);

            if (アイコン != null)
            {
                // Same as the image overload, but the icon goes through the tree's icon
                // registration instead of its image registration.
                this.親ツリー.SetIcon(項目, アイコン);
            }
            return 項目;
        }
        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="画像ファイル名">項目に表示する画像が保存されているファイルの名前</param>
        [説明("ツリー項目へさらに子の項目を追加します")]
        [自分へ, 動詞("加える", "追加")]
        public ツリー項目 加える([という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] string 画像ファイル名)
        {
            // The extension is compared without regard to case, so "a.ICO" takes the icon branch,
            // while ".png", ".bmp" or no extension at all go to the image converter.
            if (Path.GetExtension(画像ファイル名).Equals(".ico", StringComparison.CurrentCultureIgnoreCase))
            {
                // The IconImage produced by the converter is passed on, and it is dispatched to
                // whichever overload matches its type.
                return 加える(名前, 内容, IconPConverter.ConvertIcon(画像ファイル名).IconImage);
            }
            else
            {
                return 加える(名前, 内容, ImagePConverter.ConvertImage(画像ファイル名));
            }
        }

        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <returns>追加された項目</returns>
        [説明("ツリー項目へさらに子の項目を追加します")]
        [自分へ, 動詞("加える", "追加")]
        public ツリー項目 加える([という, 省略] PVariableName 名前, [を, 省略] string 内容)
        {
            // ツリー.CreateItem builds the node from the name and content, and Nodes.Add appends it
            // after any existing children.
            var 項目 = ツリー.CreateItem(名前, 内容);
            this.Nodes.Add(項目);
            return 項目;
        }
        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="項目">ツリーへ追加する項目</param>
        [自分へ, 動詞("加える", "追加")]
        public void 加える([を] ツリー項目 項目)
        {
            // The given node is attached as this node's last child without any image handling.
            this.Nodes.Add(項目);
        }

        #endregion-9追加-

        #region-9挿入-

        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="番号">挿入する位置</param>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="画像">項目に表示する画像</param>
        [説明("ツリー項目へさらに子の項目を追加します")]
        [動詞("挟む", "挿入")]
        public ツリー項目 挟む([自分序数詞("番", "へ")] int 番号, [という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] Image 画像)
        {
            // The child is inserted at the 1-based position first; the image is only attached
            // afterwards, when it is non-null.
            ツリー項目 項目 = 挟む(番号, 名前, 内容);

            if (画像 != null)
            {
                this.親ツリー.SetImage(項目, 画像);
            }
            return 項目;
        }
        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="番号">挿入する位置</param>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="アイコン">項目に表示するアイコン</param>
        [説明("ツリー項目へさらに子の項目を追加します")]
        [動詞("挟む", "挿入")]
        public ツリー項目 挟む([自分序数詞("番", "へ")] int 番号, [という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] Icon アイコン)
        {
            // Mirrors the image version: insert first, then register the icon through this node's
            // tree when one is given.
            var 項目 = 挟む(番号, 名前, 内容);

            if (アイコン != null)
            {
                this.親ツリー.SetIcon(項目, アイコン);
            }
            return 項目;
        }
        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="番号">挿入する位置</param>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="画像ファイル名">項目に表示する画像が保存されているファイルの名前</param>
        [動詞("挟む", "挿入")]
        public ツリー項目 挟む([自分序数詞("番", "へ")] int 番号, [という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] string 画像ファイル名)
        {
            // The extension is tested case-insensitively, as in the add overloads, to choose
            // between the icon and image converters.
            if (Path.GetExtension(画像ファイル名).Equals(".ico", StringComparison.CurrentCultureIgnoreCase))
            {
                return 挟む(番号, 名前, 内容, IconPConverter.ConvertIcon(画像ファイル名).IconImage);
            }
            // Any extension other than .ico, including none, falls through to the image converter.
            return 挟む(番号, 名前, 内容, ImagePConverter.ConvertImage(画像ファイル名));
        }
        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="番号">挿入する位置</param>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        [説明("ツリー項目へさらに子の項目を追加します")]
        [動詞("挟む", "挿入")]
        public ツリー項目 挟む([自分序数詞("番", "へ")] int 番号, [という, 省略] PVariableName 名前, [を, 省略] string 内容)
        {
            // The new node is created here and then placed through the 1-based overload, so the
            // number conversion lives in one place.
            var 項目 = ツリー.CreateItem(名前, 内容);
            挟む(番号, 項目);
            return 項目;
        }
        /// <summary>
        /// ツリー項目へさらに子の項目を追加します
        /// </summary>
        /// <param name="番号">挿入する位置</param>
        /// <param name="項目">ツリーに追加する項目</param>
        [説明("ツリー項目へさらに子の項目を追加します")]
        [動詞("挟む", "挿入")]
        public void 挟む([自分序数詞("番", "へ")] int 番号, [を] ツリー項目 項目)
        {
            // 番号 is 1-based: 1 inserts before the first child (index 0), and 個数 + 1 places the
            // item after the last one.
            this.Nodes.Insert(番号 - 1, 項目);
        }

        /// <summary>
        /// ツリーの任意の位置に項目を挿入します
        /// </summary>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="画像">項目に表示する画像</param>
        [説明("ツリーの任意の位置に項目を挿入します")]
        [自分へ, 動詞("挟む")]
        public ツリー項目 挟む([という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] Image 画像)
        {
            // Unlike the numbered overloads, these insert the new item as a sibling of this node,
            // not as a child.
            var 項目 = 挟む(名前, 内容);

            if (画像 != null)
            {
                this.親ツリー.SetImage(項目, 画像);
            }
            return 項目;
        }
        /// <summary>
        /// ツリーの任意の位置に項目を挿入します
        /// </summary>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="アイコン">項目に表示するアイコン</param>
        [説明("ツリーの任意の位置に項目を挿入します")]
        [自分へ, 動詞("挟む")]
        public ツリー項目 挟む([という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] Icon アイコン)
        {
            // The icon is registered through this node's tree, which is also the new sibling's
            // tree once it has been inserted.
            var 項目 = 挟む(名前, 内容);

            if (アイコン != null)
            {
                this.親ツリー.SetIcon(項目, アイコン);
            }
            return 項目;
        }
        /// <summary>
        /// ツリーの任意の位置に項目を挿入します
        /// </summary>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <param name="画像ファイル名">項目に表示する画像が保存されているファイルの名前</param>
        [説明("ツリーの任意の位置に項目を挿入します")]
        [自分へ, 動詞("挟む")]
        public ツリー項目 挟む([という, 省略] PVariableName 名前, [を, 省略] string 内容, [で] string 画像ファイル名)
        {
            // The same case-insensitive .ico test as the other file-name overloads picks the
            // converter.
            if (Path.GetExtension(画像ファイル名).Equals(".ico", StringComparison.CurrentCultureIgnoreCase))
            {
                return 挟む(名前, 内容, IconPConverter.ConvertIcon(画像ファイル名).IconImage);
            }
            else
            {
                return 挟む(名前, 内容, ImagePConverter.ConvertImage(画像ファイル名));
            }
        }

        /// <summary>
        /// ツリーの任意の位置に項目を挿入します
        /// </summary>
        /// <param name="名前">項目の名前</param>
        /// <param name="内容">項目の内容</param>
        /// <returns>挿入された項目</returns>
        [説明("ツリーの任意の位置に項目を挿入します")]
        [自分へ, 動詞("挟む")]
        public ツリー項目 挟む([という, 省略] PVariableName 名前, [を, 省略] string 内容)
        {
            // CreateItem builds the node, and the sibling overload below decides which collection
            // receives it.
            var 項目 = ツリー.CreateItem(名前, 内容);
            挟む(項目);
            return 項目;
        }
        /// <summary>
        /// ツリーの任意の位置に項目を挿入します
        /// </summary>
        /// <param name="項目">ツリーの任意の位置に挿入する項目</param>
        [自分へ, 動詞("挟む")]
        public void 挟む([を] ツリー項目 項目)
        {
            // A node with no parent is a top-level node, so its siblings live in TreeView.Nodes
            // rather than in a parent's collection.
            if (this.Parent == null)
            {
                // Inserting at this node's own Index puts the new item directly before it. For
                // example, with this node at index 2, the new item takes index 2 and this node
                // moves to 3.
                this.TreeView.Nodes.Insert(this.Index, 項目);
            }
            else
            {
                // Same placement within the parent's child collection.
                this.Parent.Nodes.Insert(this.Index, 項目);
            }
        }
        #endregion-9挿入-

        #region-9削除-

        /// <summary>
        /// ツリーから項目を削除します
        /// </summary>
        /// <param name="名前">削除する項目の名前</param>
        [説明("ツリーから項目を削除します")]
        [自分から, 動詞("消す", "削除")]
        public void 消す([を] string 名前)
        {
            // Children are matched by their Name key, not by their displayed text. If no child has
            // that key, nothing is removed.
            this.Nodes.RemoveByKey(名前);
        }
        /// <summary>
        /// ツリーから項目を削除します
        /// </summary>
        /// <param name="番号">削除する項目の番号</param>
        [説明("ツリーから項目を削除します")]
        [動詞("消す", "削除")]
        public void 消す([自分序数詞("番", "を")] int 番号)
        {
            // The 1-based number is shifted to a 0-based index, so 1 removes the first child.
            this.Nodes.RemoveAt(番号 - 1);
        }
        /// <summary>
        /// ツリーから項目を削除します
        /// </summary>
        /// <param name="項目">削除する項目</param>
        [説明("ツリーから項目を削除します")]
        [自分から, 動詞("消す", "削除")]
        public void 消す([を] ツリー項目 項目)
        {
            // Only a direct child of this node is removed by this call.
            this.Nodes.Remove(項目);
        }
        /// <summary>
        /// ツリーに含まれる子の項目をすべて削除します
        /// </summary>
        [説明("ツリーに含まれる子の項目をすべて削除します")]
        [自分を, 動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            // Clears this node's children; the node itself stays in the tree.
            this.Nodes.Clear();
        }
        #endregion-9削除-

        #region-9個別-

        /// <summary>
        /// ツリーの中を展開し、子の項目をすべて表示します
        /// </summary>
        [説明("ツリーの中を展開し、子の項目をすべて表示します")]
        [自分を]
        public void すべて展開()
        {
            // Expands this node and every descendant at every depth, unlike 展開, which opens only
            // one level.
            this.ExpandAll();
        }

        /// <summary>
        /// ツリーの中を展開し、直下にある子の項目を表示します
        /// </summary>
        [説明("ツリーの中を展開し、直下にある子の項目を表示します")]
        [自分を]
        public void 展開()
        {
            // Opens just this node; the expanded state of deeper descendants is left unchanged.
            this.Expand();
        }

        /// <summary>
        /// ツリーの展開と折りたたみを切り替えます
        /// </summary>
        [説明("ツリーの展開と折りたたみを切り替えます")]
        [自分を]
        public void 切り替え()
        {
            // Collapses the node when it is expanded, and expands it when it is collapsed.
            this.Toggle();
        }

        /// <summary>
        /// 項目の見出しを編集できるようにします
        /// </summary>
        [説明("項目の見出しを編集できるようにします")]
        [自分を]
        public void 編集開始()
        {
            // Puts this node's label into edit mode on the tree it belongs to.
            this.BeginEdit();
        }

        /// <summary>
        /// 編集した項目の見出しを確定します
        /// </summary>
        [説明("編集した項目の見出しを確定します")]
        [自分を]
        public void 編集終了()
        {
            // Passing false to EndEdit keeps the edited text as the new label.
            this.EndEdit(false);
        }

        /// <summary>
        /// 項目の見出しの編集を中止して、編集前の見出しへ戻します
        /// </summary>
        [説明("項目の見出しの編集を中止して、編集前の見出しへ戻します")]
        [自分を]
        public void 編集中止()
        {
            // Passing true to EndEdit discards the edit and restores the previous label.
            this.EndEdit(true);
        }

        #endregion-9個別-

        #endregion-8動作-

        #region-8プロパティ-        

        #region-9取得-

        /// <summary>
        /// ツリーに含まれる子の要素の数を取得します
        /// </summary>
        [説明("ツリーに含まれる子の要素の数を取得します")]
        public int 個数 => this.Nodes.Count;
        /// <summary>
        /// ツリー項目の番号を取得します
        /// </summary>
        [説明("ツリー項目の番号を取得します")]
        public int 番号 => this.Index + 1;

        #endregion-9取得-

        #region-9設定-

        /// <summary>
        /// ツリー項目の背景色
        /// </summary>
        [Category("Appearance")]
        [説明("ツリー項目の背景色")]
        public Color 背景色
        {
            // The colour is read from and written to the base node's BackColor without any
            // conversion.
            get => this.BackColor;

            set => this.BackColor = value;
        }
        /// <summary>
        /// ツリー項目の文字の色
        /// </summary>
        [Category("Appearance")]
        [説明("ツリー項目の文字の色")]
        public Color 文字色
        {
            get => this.ForeColor;

            set => this.ForeColor = value;
        }
        /// <summary>
        /// ツリー項目のチェック状態
        /// </summary>
        [Category("Behavior")]
        [説明("ツリー項目のチェック状態")]
        public bool チェック
        {
            // Checked only shows a box when the owning tree displays check boxes, but the value is
            // kept either way.
            get => this.Checked;

            set => this.Checked = value;
        }
        /// <summary>
        /// ツリー項目のフォント
        /// </summary>
        [Category("Appearance")]
        [説明("ツリー項目のフォント")]
        public Font フォント
        {
            // NodeFont may be null, in which case the tree's own font is used for display.
            get => this.NodeFont;

            set => this.NodeFont = value;
        }

        #endregion-9設定-

        #region-9取得-

        /// <summary>
        /// ツリーの中が展開されているかどうかを表します
        /// </summary>
        [説明("ツリーの中が展開されているかどうかを表します")]
        public bool 展開中 => this.IsExpanded;
        /// <summary>
        /// このツリー項目が選択されているか表します
        /// </summary>
        [説明("このツリー項目が選択されているか表します")]
        public bool 選択中 => this.IsSelected;
        /// <summary>
        /// このツリー項目の一部または全体が表示されているかどうか表します
        /// </summary>
        [説明("このツリー項目の一部または全体が表示されているかどうか表します")]
        public bool 表示中 => this.IsVisible;
        /// <summary>
        /// このツリー項目を表す場所を表します
        /// </summary>
        [説明("このツリー項目を表す場所を表します")]
        public string フルパス => this.FullPath;

        #endregion-9取得-

        #region-9取得設定-

        /// <summary>
        /// このツリー項目の見出し
        /// </summary>
        [説明("このツリー項目の見出し")]
        public string 内容
        {
            // The label shown in the tree is the base Text, which is also what 編集開始 lets the user
            // edit.
            get => this.Text;
            set => this.Text = value;
        }
        /// <summary>
        /// このツリー項目のタグ
        /// </summary>
        [説明("このツリー項目のタグ")]
        public object タグ
        {
            // Any object can be stored; the node keeps it but never reads it.
            get => this.Tag;
            set => this.Tag = value;
        }
        /// <summary>
        /// ツリー項目に表示する画像
        /// </summary>
        [Category("Appearance")]
        [説明("ツリー項目に表示する画像")]
        public Image 画像
        {
            // The image is looked up in the owning tree by this node's ImageIndex, so reading it
            // needs the node to be attached to a ツリー.
            get => this.親ツリー.GetImage(this.ImageIndex);

            set
            {
                // The tree registers the image and returns its index, which is stored on the node.
                this.ImageIndex = this.親ツリー.GetImageIndex(value);
                // SelectedImageIndex is set to the same index so that the picture does not switch
                // to the tree's default selected image when the node is selected.
                this.SelectedImageIndex = this.ImageIndex;
            }
        }
        /// <summary>
        /// ツリー項目に表示するアイコン
        /// </summary>
        [Category("Appearance")]
        [説明("ツリー項目に表示するアイコン")]
        public Icon アイコン
        {
            // Icons are looked up through the same ImageIndex as images, so an index set through
            // 画像 is also read back through the icon lookup.
            get => this.親ツリー.GetIcon(this.ImageIndex);

            set
            {
                // Setting an icon overwrites the ImageIndex shared with 画像, replacing any image
                // set earlier.
                this.ImageIndex = this.親ツリー.GetIconIndex(value);
                this.SelectedImageIndex = this.ImageIndex;
            }
        }

        #endregion-9取得設定-

        #endregion-8プロパティ-

        #region-8他-

        /// <summary>
        /// 項目が属するツリー項目
        /// </summary>
        [説明("項目が属するツリー項目"), 非生成]
        public ツリー項目 親 => (ツリー項目)this.Parent;
        /// <summary>
        /// 項目が属するツリー
        /// </summary>
        [説明("項目が属するツリー"), 非生成]
        public ツリー 親ツリー => (ツリー)this.TreeView;

        #endregion-8他-

        #region-7Landero-

        /// <summary>
        /// Looks up a direct child by its Name key. The result is true only when such a child
        /// exists and is an ILanderoClass; a plain TreeNode child gives null and false.
        /// </summary>
        [除外]
        public bool TryGeyValue(string key, out ILanderoClass value)
        {
            if (this.Nodes.ContainsKey(key))
            {
                value = this.Nodes[key] as ILanderoClass;
            }
            else
            {
                value = null;
            }
            // The result follows from value, so a found child that fails the cast still reports
            // false.
            return value != null;
        }
        /// <summary>
        /// Returns a new array of the direct children only, copied each time it is read, so later
        /// changes to Nodes do not show up in an array already returned.
        /// </summary>
        [非生成]
        public object[] 子部品一覧
        {
            get
            {
                var objects = new object[this.Nodes.Count];
                this.Nodes.CopyTo(objects, 0);
                return objects;
            }
        }

        /// <summary>
        /// The container name is forwarded to the base TreeNode.Name, which is the same key used by
        /// 消す(string) and TryGeyValue.
        /// </summary>
        string IObjectContainer.Name => this.Name;

        #endregion-7Landero-
    }
}
