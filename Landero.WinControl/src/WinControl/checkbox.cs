/*
 * Wraps a Windows Forms CheckBox for scripts. Its properties read and write the inherited check,
 * alignment and appearance members under script-facing names, and チェックされた is raised from
 * OnCheckedChanged. The nested 状態enum lists the three check states with the same numbers as
 * CheckState.
 */
using System;
using System.ComponentModel;


namespace Landero.WinControl
{
	/// <summary>
	/// チェックボックス
	/// </summary>
    [種類(DocUrl = "/wincontrol/checkbox.htm")]
    [説明("項目に対してチェック印を付けることができる部品です。")]
	[System.ComponentModel.ToolboxItem(false)]
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.CheckBox))]
	[DefaultEvent("チェックされた")]
	public class チェックボックス : System.Windows.Forms.CheckBox,ILanderoClass
	{
		#region プロパティ

		/// <summary>
		/// チェックボックス位置プロパティ
		/// </summary>
		[説明("チェックボックスを表示する位置")]
		[Category("Layout")]
        public System.Drawing.ContentAlignment チェックボックス位置
		{
			get{return this.CheckAlign;}
			set{this.CheckAlign = value;}
		}

		/// <summary>
		/// チェックプロパティ
		/// </summary>
		[説明("チェックされているかどうか")]
		[Category("Behavior")]
		public bool チェック
		{
			get{return Checked;}
			set{this.Checked = value;}
		}

		/// <summary>
		/// 中間状態プロパティ
		/// </summary>
		[説明("中間状態を選べるようにするかどうか")]
		[Category("Behavior")]
		public bool 中間状態
		{
			get{return this.ThreeState;}
			set{this.ThreeState = value;}
		}

		/// <summary>
		/// チェック状態プロパティ
		/// </summary>
		[説明("チェック状態\r\n\t\t｛なし・チェック・不確定｝")]
		[Category("Behavior")]
		public System.Windows.Forms.CheckState 状態
		{
			get{return this.CheckState;}
			set{this.CheckState = value;}
		}

		/// <summary>
		/// 文字の表示位置プロパティ
		/// </summary>
		[説明("文字の表示位置\r\n\t\t｛下中央・左下・右下・中央・中段左・中段右・上中央・左上・右上｝")]
		[Category("Layout")]
        public System.Drawing.ContentAlignment 文字配置
		{
			get{return this.TextAlign;}
            set { this.TextAlign = value; }
            
        }

		

		/// <summary>
		/// ボタン形状プロパティ
		/// </summary>
		[説明("オプションの見た目をボタンにするかどうか")]
		[Category("Appearance")]
		public bool ボタン形状
		{
			// Maps the bool onto Appearance: true draws the box as a push button and false as a
			// normal check box. The getter reports false for any value other than Button.
			get{return (this.Appearance == System.Windows.Forms.Appearance.Button);}
			set
			{
				this.Appearance = (value? System.Windows.Forms.Appearance.Button : System.Windows.Forms.Appearance.Normal);
			}
		}

		/// <summary>
		/// 見た目プロパティ
		/// </summary>
        [説明("オプションの見た目")]
        [System.ComponentModel.Category("Appearance")]
        public System.Windows.Forms.FlatStyle 見た目
        {
            get { return this.FlatStyle; }
            set
            {
                this.FlatStyle = value;
            }
        }

        #endregion

        #region Event Chacked

        /// <summary>
        /// チェックされた時、イベントを発生させる。
        /// </summary>
        [説明("チェックされた時")]
        public event EventHandler チェックされた; 

        /// <summary>
        /// イベントを発生させる
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
            // Despite its name, the event fires on every change of Checked, both to checked and to
            // unchecked. It fires before base.OnCheckedChanged, so its handlers run ahead of
            // CheckedChanged subscribers.
            if (this.チェックされた != null) this.チェックされた(this, e);
            base.OnCheckedChanged(e);
        }
        #endregion

        /// <summary>
        /// チェック状態の列挙体
        /// </summary>
        [列挙体(typeof(System.Windows.Forms.CheckState))]
        public enum 状態enum : int
        {
            /// <summary>
            /// These values equal CheckState's Unchecked, Checked and Indeterminate, so a cast
            /// between the two enums keeps its meaning.
            /// </summary>
            なし = 0,
            チェック = 1,
            不確定 = 2,
        }
    }
}
