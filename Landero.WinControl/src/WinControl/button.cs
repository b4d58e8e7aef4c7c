/*
 * Exposes a Windows Forms Button to scripts. The constructor switches it to the system-drawn
 * style, クリック raises a click from code, and each property reads and writes an inherited Button
 * member under a script-facing name, so either name changes the same underlying state.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Landero.WinControl
{
	/// <summary>
	/// ボタン
	/// </summary>
    [種類(DocUrl = "/wincontrol/button.htm")]
    [説明("ボタンを示す部品です。")]
	[System.ComponentModel.ToolboxItem(false)]
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Button))]
	public class ボタン : System.Windows.Forms.Button,ILanderoClass
    {
        #region Constructor

        public ボタン()
        {
            // With FlatStyle.System the operating system draws the button, and Windows Forms does
            // not display Image in that style. 画像 and 画像配置 therefore show only after 見た目 is
            // changed to another style.
            this.FlatStyle = System.Windows.Forms.FlatStyle.System;
        }

        #endregion
		
        /// <summary>
        /// ボタンをクリックする
        /// </summary>
        [自分を]
        public void クリック()
        {
			// PerformClick raises the Click event as a user click would, so handlers attached to
			// Click run.
			PerformClick();
        }

        #region properties

        /// <summary>
        /// ボタンの見た目プロパティ
        /// </summary>
        [説明("ボタンの外観\r\n\t\t｛標準・ポップアップ・ボタン・フラット｝")]
        [System.ComponentModel.Category("Appearance")]
        public System.Windows.Forms.FlatStyle 見た目
        {
            get { return this.FlatStyle; }
            set { this.FlatStyle = value; }
        }

        /// <summary>
        /// ボタンに表示する画像プロパティ
        /// </summary>
        [説明("ボタンに表示する画像")]
        [Category("Appearance")][設定項目("画像","絵")]
        public System.Drawing.Image 画像
        {
            get { return this.Image; }
            set { this.Image = value; }
        }

        /// <summary>
        /// 画像の表示位置プロパティ
        /// </summary>
        [Category("Layout")][説明("画像の表示位置\r\n\t\t｛下中央・左下・右下・中央・中段左・中段右・上中央・左上・右上｝")]
        public System.Drawing.ContentAlignment 画像配置
        {
            get { return this.ImageAlign; }
            set { this.ImageAlign = value; }
        }

        /// <summary>
        /// 文字の表示位置プロパティ
        /// </summary>
        [Category("Layout")][説明("文字の表示位置\r\n\t\t｛下中央・左下・右下・中央・中段左・中段右・上中央・左上・右上｝")]
        public System.Drawing.ContentAlignment 文字配置
        {
            get { return this.TextAlign; }
            set { this.TextAlign = value; }
        }

        /// <summary>
        /// 文字の表示位置プロパティ
        /// </summary>
        [Category("Layout")][説明("文字の表示位置\r\n\t\t｛下中央・左下・右下・中央・中段左・中段右・上中央・左上・右上｝")]
        public System.Windows.Forms.TextImageRelation 文字画像配置
        {
            // TextImageRelation sets how the text and the image are placed relative to each other,
            // while 文字配置 and 画像配置 align each one within the button.
            get { return this.TextImageRelation; }
            set { this.TextImageRelation = value; }
        }

        /// <summary>
        /// 内容に含まれるアクセスキー表示記号プロパティ
        /// </summary>
        [説明("内容に含まれる＆記号をアクセスキーとして使うかどうか")]
        [System.ComponentModel.Category("Appearance")]
        public bool アクセスキー表示
        {
            get { return this.UseMnemonic; }
            set { this.UseMnemonic = value; }
        }
        #endregion
	}	
}
