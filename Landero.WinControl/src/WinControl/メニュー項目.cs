/*
 * Defines the menu item used by the Landero menus, plus a separator type. The static Create turns
 * a kind value into a new メニュー項目 or 区切り線部品 through the host's ICreatorService, and sets its name
 * and caption. 追加 and 挿入 place such items in this item's drop-down list, while 作る builds bar parts
 * through バー部品.CreateFromKind. A conversion constructor wraps an existing ToolStripMenuItem, and
 * the remaining members map properties and events to Landero names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Landero.WinControl.Strip;

namespace Landero.WinControl
{
    [コード出力("", true)]
    [対応型(typeof(ToolStripMenuItem))]
    [ToolboxItem(false)]
    [メインスレッドAttribute]
    [種類(DocUrl = "/wincontrol/menuitem.htm")]
    public class メニュー項目 : ToolStripMenuItem, IObjectContainer, IObjectCollection, ILanderoClass, IContainerItem
    {
        [列挙体(typeof(MergeAction))]
        public enum 統合方法enum
        {
            追加 = MergeAction.Append,
            挿入 = MergeAction.Insert,
            置換 = MergeAction.Replace,
            削除 = MergeAction.Remove,
            統合 = MergeAction.MatchOnly
        }

        public メニュー項目(ToolStripMenuItem item)
        {
            // Apart from the site name, only Text, Name and the drop-down children are taken from
            // the source item. Other settings such as Image or Checked start at their defaults.
            Text = item.Text;
            Name = item.Name;
            if (Site != null && item.Site != null)
            {
                this.Site.Name = item.Site.Name;
            }

            // Each child is converted through 部品ベース.ConvertItem, and the source child itself is
            // used when conversion yields no ToolStripItem. The whole array is built before
            // AddRange, so reading the source list by index finishes before anything is added
            // here.
            var children = new ToolStripItem[item.DropDownItems.Count];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = 部品ベース.ConvertItem(item.DropDownItems[i]) as ToolStripItem;
                if (children[i] == null)
                    children[i] = item.DropDownItems[i];
            }
            DropDownItems.AddRange(children);
        }
        public メニュー項目() { }

        [説明("このメニューの中にさらにメニュー項目を作ります")]
        [自分へ]
        public ILanderoClass 追加(
            [というAttribute][省略]PVariableName 名前,
            [をAttribute][省略]メニュー項目部品名 部品種類,
            [でAttribute][省略]Image アイコン,
            IreHost host
        )
        {
            ToolStripItem item = Create(名前, 部品種類, アイコン, host);
            DropDownItems.Add(item);
            // Registering with the site's container lets a designer track the new child under 名前.
            if(Site != null) Site.Container.Add(item,
                (string)名前);
            return item as ILanderoClass;
        }
        [自分へ]
        [動詞("追加")]
        public ILanderoClass として追加(
            [としてAttribute]PVariableName 名前,
            [をAttribute][省略]メニュー項目部品名 部品種類,
            [でAttribute][省略]Image アイコン,
            IreHost host)
        {
            return 追加(名前, 部品種類, アイコン, host);
        }
        internal static ToolStripItem Create(PVariableName 名前, メニュー項目部品名 部品種類, Image アイコン, IreHost host)
        {
            ToolStripItem item;
            // host is dereferenced without a check; the creator service it returns builds the
            // concrete item.
            var serveice = host.GetSerivce<ICreatorService>();
            switch (部品種類)
            {
                case メニュー項目部品名.メニュー項目:
                // Both spellings of the ordinary item kind produce a メニュー項目, and the five kinds
                // below all produce a 区切り線部品.
                case メニュー項目部品名.項目:
                    item = serveice.CreateObject<メニュー項目>(名前);
                    break;
                case メニュー項目部品名.区切り線:
                case メニュー項目部品名.境界線:
                case メニュー項目部品名.区切り線部品:
                case メニュー項目部品名.ラベル:
                case メニュー項目部品名.ボタン:
                    item = serveice.CreateObject<区切り線部品>(名前);
                    break;
                default:
                    throw new LanderoException("部品種類にはない列挙体が選択されました->" + 部品種類.ToString());
            }
            // The caption is the enum member name; for example, kind 項目 gives Text "項目". When 名前
            // is null, Name copies that caption.
            item.Text = Enum.GetName(typeof(メニュー項目部品名), 部品種類);
            if (名前 == null)
                item.Name = item.Text;
            else item.Name = (string)名前;
            if (アイコン != null)
                item.Image = アイコン;
            return item;
        }

        [説明("メニューを挿入します")]
        public ILanderoClass 挿入([へAttribute]int 挿入位置,
            [というAttribute][省略]PVariableName メニュー名,
            [をAttribute]メニュー項目部品名 部品種類,
            [でAttribute][省略]Image 画像,
            IreHost host
        )
        {
            var item = Create(メニュー名, 部品種類, 画像, host);
            // 挿入位置 is 1-based: 1 inserts before the current first item. Unlike 追加, this method
            // does not add the item to Site.Container.
            DropDownItems.Insert(挿入位置 - 1, item);
            return item as ILanderoClass;
        }
        [説明("ツールバーへ部品を追加します")]
        [自分へ]
        [動詞("作る")]
        public ILanderoClass 作る([というAttribute][省略]PVariableName 名前,
            [をAttribute][省略]バー部品名列挙体 部品名,
            [でAttribute][省略]Image アイコン,
            IreHost host
        )
        {
            var system = host.GetSerivce<ICreatorService>();
            // This resolves to the instance overload, because the kind is a バー部品名列挙体 and the
            // fourth argument is an ICreatorService.
            var item = Create(名前, 部品名, アイコン, system);

            // Name is assigned again here, even though Create has already set it directly or
            // through the site.
            item.Name = (string)名前;
            this.DropDownItems.Add(item);
            return item as ILanderoClass;
        }

        [自分へ]
        [動詞("作る")]
        public ILanderoClass 作る2([としてAttribute]PVariableName 名前,
            [をAttribute][省略]バー部品名列挙体 部品名,
            [でAttribute][省略]Image アイコン,
            IreHost host)
        {
            return 作る(名前, 部品名, アイコン, host);
        }
        ToolStripItem Create(PVariableName 名前, バー部品名列挙体 部品名, Image アイコン, ICreatorService services)
        {
            ToolStripItem item = バー部品.CreateFromKind(部品名, 名前, services, Site);
            if (item.Site != null)
                item.Site.Name = (string)名前;
            else item.Name = (string)名前;
            if (アイコン != null)
                item.Image = アイコン;
            return item;
        }
        [説明("メニューから指定した名前の項目を消します")]
        [自分から]
        public void 削除([をAttribute]string 名前)
        {
            // The string indexer returns null when no item has that key, so an unknown name is
            // ignored.
            var item = DropDownItems[名前];
            if (item != null) DropDownItems.Remove(item);
        }
        [説明("メニューから指定した名前の項目を消します")]
        [自分から]
        public void 削除([をAttribute]int 番号)
        {
            // 番号 is 1-based: 1 removes the first child.
            DropDownItems.RemoveAt(番号 - 1);
        }
        [説明("このメニューの中のすべてのメニュー項目を消します")]
        [自分を]
        [動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            this.DropDownItems.Clear();
        }

        [除外]
        public bool TryGeyValue(string key, out ILanderoClass value)
        {
            // Returns true only when the key exists and the child implements ILanderoClass;
            // otherwise value is null.
            if (DropDownItems.ContainsKey(key))
            {
                value = DropDownItems[key] as ILanderoClass;
            }
            else value = null;
            return value != null;
        }
        [非生成]
        public object[] 子部品一覧
        {
            get
            {
                var result = new ILanderoClass[DropDownItems.Count];
                int count = 0;
                foreach (ToolStripItem item in this.DropDownItems)
                {
                    // A null conversion leaves count unchanged, so the slot is reused. For
                    // example, children a, b, c with b unconvertible give [a, c].
                    result[count] = 部品ベース.ConvertItem(item);
                    if (result[count] != null) count++;
                }
                if (count < result.Length) Array.Resize(ref result, count);
                return result;
            }
        }
        [説明("名前")]
        [設定項目("名前")]
        public string 名前
        {
            get => Name;
            // Renaming needs a Site: the new name is written to Site.Name, and an unsited item
            // throws LanderoException instead of changing Name.
            set
            {
                if(Site != null)
                    Site.Name = value;
                else throw new LanderoException("初期設定ができません");
            }
        }

        [説明("表示するアイコン")]
        [設定項目("画像", "絵")]
        [Category("Appearance")]
        public Image 画像 { get => Image; set => Image = value; }
        [説明("「画像」設定項目で透明にする色")]
        [Category("Appearance")]
        public Color 透明色 { get => ImageTransparentColor; set => ImageTransparentColor = value; }
        [説明("チェック状態にするかどうか")]
        [Category("Behavior")]
        public bool チェック { get => Checked; set => Checked = value; }
        [説明("クリックと同時にチェック状態を切り替えるかどうか")]
        [Category("Behavior")]
        public bool 自動チェック { get => CheckOnClick; set => CheckOnClick = value; }
        [説明("複数のメニューを統合する際の項目の順番")]
        [Category("Layout")]
        public int 統合順 { get => MergeIndex; set => MergeIndex = value; }
        [説明("項目の中にさらに項目を持つかどうか")]
        public bool 子持ち => HasDropDownItems;
        [説明("メニューの項目を統合する方法")]
        [Category("Layout")]
        public MergeAction 統合方法 { get => MergeAction; set => MergeAction = value; }
        [Category("Behavior")]
        public Keys ショートカット { get => ShortcutKeys; set => ShortcutKeys = value; }
        [説明("ショートカットキーを表示するかどうか")]
        [Category("Behavior")]
        public bool ショートカット表示 { get => ShowShortcutKeys; set => ShowShortcutKeys = value; }
        [説明("メニュー項目を有効にするかどうか")]
        [Category("Appearance")]
        public bool 有効 { get => Enabled; set => Enabled = value; }
        [説明("メニュー項目を表示するかどうか")]
        [Category("Appearance")]
        public bool 表示 { get => Visible; set => Visible = value; }
        [説明("メニュー項目の見出し")]
        [Category("Data")]
        public string 内容 { get => Text; set => Text = value; }

        public event EventHandler クリックされた;
        public event EventHandler 選択された;
        public event EventHandler チェックされた;
        public event EventHandler 開かれた;

        /// <summary>
        /// Each override raises its Landero event before calling the base method. These handlers
        /// therefore run before subscribers of the standard event that the base raises.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (クリックされた != null)
                クリックされた(this, e);
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (チェックされた != null)
                チェックされた(this, e);
            base.OnCheckedChanged(e);
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            // This fires on every mouse move over the item, not once per selection. Handlers
            // receive the MouseEventArgs typed as EventArgs.
            if (選択された != null)
                選択された(this, mea);
            base.OnMouseMove(mea);
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            if (開かれた != null)
                開かれた(this, e);
            base.OnDropDownOpened(e);
        }
        /// <summary>
        /// Both explicit Name implementations return the item's ToolStripItem Name.
        /// </summary>
        string IObjectContainer.Name => Name;
        string IContainerItem.Name => Name;
    }
    [Landero.説明("バー領域にある部品を区切る線です。")]
    [ToolboxItem(false)]
    [Landero.コード出力("", true)]
    [種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/stripsplitter.htm")]
    public class 区切り線部品 : ToolStripSeparator, IContainerItem, ILanderoClass
    {
        /// <summary>
        /// The passed item is not read, so the separator starts with default settings.
        /// </summary>
        public 区切り線部品(ToolStripItem item) { }
        public 区切り線部品() { }
        string IContainerItem.Name => Name;
    }
}
