/*
 * Wraps the WinForms ComboBox with one-based positions: 挟む, the numbered 消す, 選択 and 選択番号 subtract
 * one before calling the zero-based ComboBox members, while 番号 exposes SelectedIndex directly.
 * Adding through 加える or 一括追加 selects the first item when nothing was selected, and the remaining
 * properties map onto single inherited members. Four events are raised after the base handlers:
 * 変更された on any index change, 選択された only when the user commits a choice, and two as the drop-down
 * opens and closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Landero.WinControl
{
    [DefaultEvent("選択された")]
    [ToolboxItem(false)]
    [ToolboxBitmap(typeof(ComboBox))]
    public class 選択リスト : ComboBox, ILanderoClass
    {
        public 選択リスト()
        {
        }
        #region メソッド
        /// <summary>
        /// 追加する
        /// </summary>
        /// <param name="内容">文字列です</param>
        [動詞("加える", "追加"), 自分("へ")]
        public void 加える([を]string 内容)
        {
            // When nothing was selected, as after the first add, index 0 is chosen, which raises
            // SelectedIndexChanged and so 変更された; an existing selection is kept.
            Items.Add(内容);
            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
        }
        [自分("へ"), 手順("一括追加")]
        public void 一括追加([を] string[] 一覧)
        {
            // An empty array returns early, so no selection is forced onto an empty list.
            if (一覧.Length == 0)
            {
                return;
            }
            // AddRange adds the strings in array order, or in sort order when Sorted is on.
            Items.AddRange(一覧);
            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 挿入する
        /// </summary>
        /// <param name="番号">差し込む番号です。</param>
        /// <param name="項目">文字列です</param>
        [動詞("挟む")]
        public void 挟む([自分序数詞("番", "へ")]int 番号, [を]string 項目)
        {
            // 番号 is one-based: 1 inserts before the current first item and Count+1 appends, while
            // 0 or anything above Count+1 throws ArgumentOutOfRangeException.
            Items.Insert(番号 - 1, 項目);
        }
        /// <summary>
        /// 削除する
        /// </summary>
        /// <param name="項目">文字列です</param>
        [動詞("消す"), 自分("から")]
        public void 消す([を]string 項目)
        {
            // Remove drops the first item equal to the string and does nothing when none matches.
            Items.Remove(項目);
        }
        /// <summary>
        /// 削除する
        /// </summary>
        /// <param name="番号">削除する番号です</param>
        [動詞("消す")]
        public void 消す([自分序数詞("番", "を")]int 番号)
        {
            // Also one-based: 1 removes the first item, and values outside 1 to Count throw
            // ArgumentOutOfRangeException.
            Items.RemoveAt(番号 - 1);
        }
        /// <summary>
        /// すべて削除する
        /// </summary>
        [動詞("すべて消す", "クリア"), 自分("を")]
        public void すべて消す()
        {
            // Clear empties the list and leaves SelectedIndex at -1, so a later 加える selects the
            // first item again.
            Items.Clear();
        }
        /// <summary>
        /// 選択
        /// </summary>
        /// <param name="開始位置">選択開始位置</param>
        /// <param name="選択文字数">選択文字数</param>
        [動詞("選択")]
        public void 選択([自分序数詞("文字", "から")]int 開始位置, [文字]int 選択文字数)
        {
            // Selects characters in the editable text, not list items; 開始位置 counts from 1, so (3,
            // 2) selects the third and fourth characters.
            Select(開始位置 - 1, 選択文字数);
        }
        [自分("から")]
        public void 選ぶ([を]string 項目)
        {
            // Assigning SelectedItem picks the first item equal to 項目.
            SelectedItem = 項目;
        }
        /// <summary>
        /// すべて選択
        /// </summary>
        [動詞("すべて選択"), 自分("を")]
        public void すべて選択()
        {
            // SelectAll acts on the editable text portion, not on the list.
            SelectAll();
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// 背景色
        /// </summary>
        public System.Drawing.Color 背景色
        {
            get { return BackColor; }
            set { BackColor = value; }
        }
        /// <summary>
        /// 文字色
        /// </summary>
        public System.Drawing.Color 文字色
        {
            get { return ForeColor; }
            set { ForeColor = value; }
        }
        /// <summary>
        /// 入力可能
        /// </summary>
        public bool 入力可能
        {
            // Only DropDown reads true, so the Simple style also reads false; setting false always
            // chooses DropDownList, where the text can only be one of the items.
            get { return DropDownStyle == ComboBoxStyle.DropDown; }
            set { DropDownStyle = (value) ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        /// <summary>
        /// 最大表示項目数
        /// </summary>
        public int 最大表示項目数
        {
            get { return MaxDropDownItems; }
            set
            {
                // IntegralHeight is switched off on every set, so 自動調整 reads false afterwards.
                IntegralHeight = false;
                MaxDropDownItems = value;
            }
        }

        /// <summary>
        /// 選択窓幅
        /// </summary>
        public int 選択窓幅
        {
            get { return DropDownWidth; }
            set { DropDownWidth = value; }
        }
        /// <summary>
        /// 選択窓高さ
        /// </summary>
        public int 選択窓高さ
        {
            // DropDownHeight is in pixels, while 最大表示項目数 counts items.
            get { return DropDownHeight; }
            set { DropDownHeight = value; }
        }
        /// <summary>
        /// 選択窓表示
        /// </summary>
        public bool 選択窓表示
        {
            get { return DroppedDown; }
            set { DroppedDown = value; }
        }
        /// <summary>
        /// 項目表示数自動調整
        /// </summary>
        public bool 自動調整
        {
            get { return IntegralHeight; }
            set { IntegralHeight = value; }
        }
        /// <summary>
        /// 項目高さ
        /// </summary>
        public int 項目高さ
        {
            get { return ItemHeight; }
            set { ItemHeight = value; }
        }
        /// <summary>
        /// 並び替え
        /// </summary>
        public bool 並び替え
        {
            // With Sorted on, existing items are sorted and later ones are placed in order, so the
            // one-based positions used by 挟む, 消す and 選択番号 follow the sorted order.
            get { return Sorted; }
            set { Sorted = value; }
        }
        /// <summary>
        /// 最大文字数
        /// </summary>
        public int 最大文字数
        {
            // MaxLength limits text the user types into the edit box, and 0 means no limit.
            get { return MaxLength; }
            set { MaxLength = value; }
        }
        /// <summary>
        /// 選択内容
        /// </summary>
        [非生成]
        public string 選択内容
        {
            get { return SelectedText; }
            set { SelectedText = value; }
        }
        /// <summary>
        /// 選択開始位置
        /// </summary>
        [非生成]
        public int 選択開始位置
        {
            get { return SelectionStart; }
            set { SelectionStart = value; }
        }
        /// <summary>
        /// 選択長さ
        /// </summary>
        [非生成]
        public int 選択長さ
        {
            get { return SelectionLength; }
            set { SelectionLength = value; }
        }
        /// <summary>
        /// 番号
        /// </summary>
        [非表示]
        public int 番号
        {
            // Zero-based, where -1 means no item is selected.
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }
        /// <summary>
        /// 選択番号
        /// </summary>
        [非生成]
        public int 選択番号
        {
            // One-based view of SelectedIndex: with no selection it reads 0, setting 0 clears the
            // selection, and with the third item selected it reads 3.
            get { return SelectedIndex + 1; }
            set { SelectedIndex = value - 1; }
        }

        /// <summary>
        /// 個数
        /// </summary>
        [非生成]
        public int 個数
        {
            get { return Items.Count; }
        }
        /// <summary>
        /// 一覧
        /// </summary>
        public string[] 一覧
        {
            get
            {
                // The foreach casts each item to string, so every item must be a string or an
                // InvalidCastException is thrown.
                var rst = new String[Items.Count];
                var i = 0;
                foreach (string v in Items)
                {
                    rst[i++] = v;
                }
                return rst;
            }
            set
            {
                // Unlike 一括追加, the setter replaces all items without selecting one, so 番号 reads -1
                // afterwards.
                Items.Clear();
                Items.AddRange(value);
            }
        }

        #endregion
        #region イベント
        /// <summary>
        /// 変更される
        /// </summary>
        public event EventHandler 変更された;
        /// <summary>
        /// SelectedIndexChanged時に発生
        /// </summary>
        /// <param name="e">システムから渡されます。</param>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The base SelectedIndexChanged handlers run first, then 変更された, which fires for
            // changes from code, such as the automatic selection in 加える, as well as from the user.
            base.OnSelectedIndexChanged(e);
            if (変更された != null)
            {
                変更された(this, e);
            }
        }
        /// <summary>
        /// 選択された
        /// </summary>
        public event EventHandler 選択された;
        /// <summary>
        /// SelectionChangeCommitted時に発生
        /// </summary>
        /// <param name="e">システムから渡されます。</param>
        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            // SelectionChangeCommitted is raised only for a user choice, so 選択された does not fire
            // when code sets the index or item.
            base.OnSelectionChangeCommitted(e);
            if (選択された != null)
            {
                選択された(this, e);
            }
        }
        /// <summary>
        /// ドロップダウンが開かれた
        /// </summary>
        public event EventHandler ドロップダウンが開かれた;
        /// <summary>
        /// DropDown時に発生
        /// </summary>
        /// <param name="e">システムから渡されます。</param>
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            if (ドロップダウンが開かれた != null)
            {
                ドロップダウンが開かれた(this, e);
            }
        }
        /// <summary>
        /// ドロップダウンが閉じられた
        /// </summary>
        public event EventHandler ドロップダウンが閉じられた;
        /// <summary>
        /// DropDownClosed時に発生
        /// </summary>
        /// <param name="e">システムから渡されます。</param>
        protected override void OnDropDownClosed(EventArgs e)
        {
            // DropDownClosed fires whether or not the user picked an item, so a committed choice
            // is signalled by 選択された instead.
            base.OnDropDownClosed(e);
            if (ドロップダウンが閉じられた != null)
            {
                ドロップダウンが閉じられた(this, e);
            }
        }
        #endregion
    }
}
