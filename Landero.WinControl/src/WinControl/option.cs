/*
 * Wraps a Windows Forms RadioButton for scripts. 選択 and 状態 set Checked, the other properties
 * forward to inherited alignment, appearance and image members, and 選択された is raised from
 * OnCheckedChanged only when this button becomes checked. Radio buttons in the same container form
 * one group, so checking one with AutoCheck on clears the others.
 */
using System;
using System.ComponentModel;


namespace Landero.WinControl
{
	/// <summary>
	/// 選択肢部品
	/// </summary>
    [種類(DocUrl = "/wincontrol/option.htm")]
    [説明("ラジカセのボタンのような選択肢を表す部品です。\r\n\t選択肢は、パネル、ピクチャー、フレームに入れることでグループ分けすることができます。")]
	[System.ComponentModel.ToolboxItem(false)]
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.RadioButton))]
	[DefaultEvent("選択された")]
	public class オプション : System.Windows.Forms.RadioButton,ILanderoClass
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public オプション()
		{
		}

		/// <summary>
		/// 選択命令
		/// </summary>
        [説明("部品を選択状態にします")]
        [自分を]
        public void 選択()
		{
			// Setting Checked to true also clears the other auto-check radio buttons in the same
			// container. That raises their CheckedChanged but not their 選択された, since they become
			// unchecked.
			this.Checked = true;
		}
        
		#region プロパティ

		/// <summary>
        /// チェック状態プロパティ
		/// </summary>
		[Category("Behavior")]
		[説明("オプションが選ばれているかどうか")]
		public bool 状態
		{
			get{return Checked;}
			set{this.Checked = value;}
		}

		/// <summary>
		/// 自動チェックプロパティ
		/// </summary>
		[Category("Behavior")]
		[説明("オプションをクリックされた時にチェックするかどうか")]
		public bool 自動チェック
		{
			get{return this.AutoCheck;}
			// When AutoCheck is false, a click no longer changes the state by itself, so script
			// code must set 状態 or call 選択.
			set{this.AutoCheck = value;}
		}

		/// <summary>
		/// チェックボックス位置プロパティ
		/// </summary>
		[説明("チェックボックスの位置")]
		[Category("Appearance")]
		public System.Drawing.ContentAlignment チェックボックス位置
		{
			get{return this.CheckAlign;}
			set{this.CheckAlign = value;}
		}

		/// <summary>
		/// ボタン形状プロパティ
		/// </summary>
		[説明("オプションの見た目をボタンにするかどうか")]
		[Category("Appearance")]
		public bool ボタン形状
		{
			get{return (this.Appearance == System.Windows.Forms.Appearance.Button);}
			// True draws the option as a push button; the getter reports false for any appearance
			// other than Button.
			set{this.Appearance = (value? System.Windows.Forms.Appearance.Button : System.Windows.Forms.Appearance.Normal);}
		}

		/// <summary>
		/// 見た目プロパティ
		/// </summary>
		[説明("オプションの外観\r\n\t\t｛標準・ポップアップ・ボタン・フラット｝")]
        [System.ComponentModel.Category("Appearance")]
        public System.Windows.Forms.FlatStyle 見た目
		{
			get{return this.FlatStyle;}
			set{this.FlatStyle = value;}
		}

		/// <summary>
		/// ボタンに表示する画像プロパティ
		/// </summary>
		[説明("表示する画像")][設定項目("画像","絵")]
        [Category("Appearance")]
        public System.Drawing.Image 画像
		{
			get{return this.Image;}
			set{this.Image = value;}
		}

		/// <summary>
		/// 画像の表示位置プロパティ
		/// </summary>
		[説明("画像の表示位置\r\n\t\t下中央・左下・右下・中央・左・右・上中央・左上・右上")]
		[System.ComponentModel.Category("Layout")]
        public System.Drawing.ContentAlignment 画像配置
		{
			get{return this.ImageAlign;}
			set{this.ImageAlign = value;}
		}

		/// <summary>
		/// 文字の表示位置プロパティ
		/// </summary>
		[説明("文字の表示位置\r\n\t\t下中央・左下・右下・中央・左・右・上中央・左上・右上")]
		[System.ComponentModel.Category("Layout")]
        public System.Drawing.ContentAlignment 文字配置
		{
			get{return this.TextAlign;}
            set { this.TextAlign = value; }
            
        }

        #endregion

        /// <summary>
        /// チェックされた時、イベントを発行させる。
        /// </summary>
        [説明("チェックされた時")]
        public event EventHandler 選択された; 

        /// <summary>
        /// イベントを発生させる
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
            // The & operator evaluates both operands. The event fires only when a handler is
            // attached and Checked is now true, so switching choices within a group raises it
            // once, on the newly chosen button.
            if (this.選択された != null & this.Checked == true) this.選択された(this, e);
            base.OnCheckedChanged(e);
        }
    }
}
