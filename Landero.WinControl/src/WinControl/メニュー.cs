/*
 * Wraps a WinForms menu bar for script use. 追加 creates items through メニュー項目.Create, gives them the
 * stored transparent color and appends them, and registers them with a designer container when
 * sited. The menu can be emptied, searched by key through TryGeyValue and enumerated as
 * ILanderoClass objects. The テーマ property chooses its renderer, and setting the image size by hand
 * turns automatic adjustment off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics;

namespace Landero.WinControl
{
    [ToolboxItem(false)]
    [ToolboxBitmap(typeof(MenuStrip))]
    [コード出力("", true)]
    [メインスレッドAttribute]
    [種類(DocUrl= "/wincontrol/menu.htm")]
    public class メニュー : MenuStrip, IObjectContainer, IObjectCollection, ILanderoClass
    {
        Color _透明色;
        bool _メニュー画像サイズ自動調整;

        public メニュー()
        {
            // ManagerRenderMode draws with the shared ToolStripManager renderer until テーマ assigns
            // a specific renderer.
            RenderMode = ToolStripRenderMode.ManagerRenderMode;
        }

        [説明("メニューへ項目を加えます")]
        [自分へ]
        public ToolStripItem 追加([というAttribute][省略]PVariableName 名前,
            [をAttribute][省略]メニュー項目部品名 部品種類,
            IreHost host
        )
        {
            // The menu bar passes no icon, unlike the 追加 methods of the context menu and of
            // メニュー項目.
            var item = メニュー項目.Create(名前, 部品種類, null, host);
            item.ImageTransparentColor = _透明色;
            Items.Add(item);
            if(Site != null) Site.Container.Add(item, (string)名前);
            return item;
        }
        [自分へ]
        [動詞("追加")]
        public ToolStripItem として追加(
            [としてAttribute]PVariableName 名前,
            [をAttribute][省略]メニュー項目部品名 部品種類,
            IreHost host)
        {
            return 追加(名前, 部品種類, host);
        }

        [説明("メニューから項目を消します")]
        [自分から]
        public void 削除([をAttribute]string 名前)
        {
            Items.RemoveByKey(名前);
        }
        [説明("メニューから項目を消します")]
        [自分から]
        public void 削除([をAttribute]int 番号)
        {
            // 番号 is 1-based: 2 removes the second item.
            Items.RemoveAt(番号 - 1);
        }
        [説明("メニューの項目をすべて削除します")]
        [自分を]
        [動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            Items.Clear();
        }

        [除外]
        public bool TryGeyValue(string key, out ILanderoClass value)
        {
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
        [説明("メニューのハンドルを表します")]
        public IntPtr ハンドル => Handle;
        [説明("メニューのテーマ")]
        [Category("Appearance")]
        public テーマ選択肢 テーマ { get => 部品ベース.GetThemeName(Renderer); set => Renderer = 部品ベース.GetTheme(value); }

        /// <summary>
        /// Assigning a size explicitly switches 画像サイズ自動調整 off; that property can turn it back on.
        /// </summary>
        public Size 画像サイズ { get => ImageScalingSize; set { ImageScalingSize = value; _メニュー画像サイズ自動調整 = false; } }
        public bool 画像サイズ自動調整 { get => _メニュー画像サイズ自動調整; set => _メニュー画像サイズ自動調整 = value; }

        [DebuggerStepThrough]
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first. Only then is its result for message 0x0021 checked, and
            // a result of 2 is replaced with 1. Every other message and result stays as the base
            // set it.
            base.WndProc(ref m);
            if (m.Msg == 0x0021)
                if (m.Result == new IntPtr(2))
                    m.Result = new IntPtr(1);
        }
        [非生成]
        public object[] 子部品一覧
        {
            get
            {
                var result = new ILanderoClass[this.Items.Count];
                int count = 0;
                foreach (ToolStripItem item in this.Items)
                {
                    // Unconvertible items are skipped by reusing their slot, and the array is then
                    // trimmed to the number of converted items.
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
