/*
 * Wraps a WinForms context menu so script calls can add, remove and show items. 追加 builds items
 * through メニュー項目.Create, applies the stored transparent color and appends them, and registers them
 * with the site's container when sited. TryGeyValue and 子部品一覧 hand the items back as ILanderoClass
 * objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl
{
    [ToolboxItem(false)]
    [ToolboxBitmap(typeof(ContextMenuStrip))]
    [コード出力("", true)]
    [種類(DocUrl = "/core/contextmenu.htm")]
    [メインスレッド]
    public class コンテキストメニュー : ContextMenuStrip, IObjectContainerRef, IObjectContainer, IObjectCollection, ILanderoClass
    {
        Color _透明色;

        public コンテキストメニュー() { }

        [説明("メニューへ項目を加えます")]
        [自分へ]
        public ILanderoClass 追加(
            [というAttribute][省略]PVariableName 名前,
            [をAttribute][省略]メニュー項目部品名 部品種類,
            [でAttribute][省略]Image アイコン,
            IreHost host
        )
        {
            var item = メニュー項目.Create(名前, 部品種類, アイコン, host);
            // The color is copied only when the item is created, so changing 透明色 later does not
            // affect items already added.
            item.ImageTransparentColor = _透明色;
            Items.Add(item);
            if(Site != null) Site.Container.Add(item,(string)名前);
            return item as ILanderoClass;
        }
        [説明("メニューから項目を削除します")]
        [自分から]
        public void 削除([をAttribute]string 名前)
        {
            Items.RemoveByKey(名前);
        }
        [説明("メニューから項目を削除します")]
        [自分から]
        public void 削除([をAttribute]int 番号)
        {
            // 番号 is 1-based: 1 removes the first item.
            Items.RemoveAt(番号 - 1);
        }
        [自分を]
        public void 表示する()
        {
            // Cursor.Position is in screen coordinates, which is what Show(Point) expects, so the
            // menu opens at the pointer.
            Show(Cursor.Position);
        }
        [自分を]
        public void 表示する([へAttribute]Point point)
        {
            Show(point);
        }

        [説明("")]
        public IntPtr ハンドル => Handle;

        [除外]
        public bool TryGeyValue(string key, out ILanderoClass value)
        {
            // Returns true only when the key exists and the item implements ILanderoClass. A plain
            // ToolStripItem under that key gives false and a null value.
            if(Items.ContainsKey(key))
            {
                value = Items[key] as ILanderoClass;
            }
            else value = null;
            return value != null;
        }
        [説明("追加する画像の透明色")]
        [Category("Appearance")]
        public Color 透明色 { get => _透明色; set => _透明色 = value; }
        [非生成]
        public object[] 子部品一覧
        {
            get
            {
                var result = new ILanderoClass[this.Items.Count];
                int count = 0;
                foreach (ToolStripItem item in this.Items)
                {
                    // A null conversion does not advance count, so the next item overwrites that
                    // slot. For example, items a, b, c with b unconvertible yield [a, c].
                    result[count] = 部品ベース.ConvertItem(item);
                    if (result[count] != null) count++;
                }
                if (count < result.Length) Array.Resize(ref result, count);
                return result;
            }
        }
        string IObjectContainer.Name => Name;
    }
}
