/*
 * Three text-box classes build on each other by inheritance: テキスト wraps the WinForms TextBox and
 * adds the 内容が変化した event, テキスト領域 turns it into a 100×100 multiline box with both scroll bars and
 * no word wrap, and 文章テキスト takes テキスト領域 unchanged under different attributes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// テキストボックス
    /// </summary>
    [種類(typeof(テキストベース))]
    [ToolboxItem(false)]
    [DefaultEvent("内容が変化した")]
    [ToolboxBitmap(typeof(TextBox))]
    public class テキスト : TextBox, ILanderoClass
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public テキスト()
        {
        }
        /// <summary>
        /// 内容が変化した
        /// </summary>
        public event EventHandler 内容が変化した;
        /// <summary>
        /// TextChanged時に発生
        /// </summary>
        /// <param name="e">システムから渡されます。</param>
        protected override void OnTextChanged(EventArgs e)
        {
            // Fires on every TextChanged, including changes made from code, and runs before the
            // TextChanged handlers.
            if (内容が変化した != null)
            {
                内容が変化した(this, e);
            }
            base.OnTextChanged(e);
        }
        #region プロパティ
        /// <summary>
        /// パスワード  
        /// </summary>
        public char パスワード文字
        {
            get { return PasswordChar; }
            // A non-zero character masks every character shown, while '\0' shows the text as
            // typed; multiline boxes such as テキスト領域 ignore it.
            set { PasswordChar = value; }
        }

        /// <summary>
        /// 配置
        /// </summary>
        public HorizontalAlignment 文字配置
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }
        #endregion
    }
    /// <summary>
    /// テキスト領域
    /// </summary>
    [DefaultEvent("内容が変化した")]
    [ToolboxItem(false)]
    [種類(typeof(テキストベース))]
    [ToolboxBitmap(typeof(ScriptEngine), "Resources.MultiLineTextBox.bmp")]
    public class テキスト領域 : テキスト
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public テキスト領域()
        {
            // Multiline is set before Size because a single-line TextBox fixes its height to the
            // font, so only after this does the 100×100 height stick; ScrollBars also take effect
            // only when Multiline is on.
            Multiline = true;
            ScrollBars = ScrollBars.Both;
            // With WordWrap off, long lines run past the width and the horizontal scroll bar can
            // be used; with wrapping on, no horizontal bar appears.
            WordWrap = false;
            Size = new Size(100, 100);
        }
        /// <summary>
        /// 折り返し
        /// </summary>
        public bool 折り返し
        {
            get { return WordWrap; }
            set { WordWrap = value; }
        }
    }
    /// <summary>
    /// 文書テキスト
    /// </summary>
    [非表示]
    [DefaultEvent("内容が変化した")]
    [ToolboxItem(false)]
    [種類(typeof(テキストベース))]
    [ToolboxBitmap(typeof(TextBox))]
    public class 文章テキスト : テキスト領域
    {

    }
}
