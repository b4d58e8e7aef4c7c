/*
 * Defines テキスト, a single-line TextBox with Japanese-named properties, and テキスト領域, a multi-line
 * subclass. テキスト raises 内容が変化した whenever the text changes. テキスト領域 changes only constructor
 * defaults and adds a word-wrap toggle.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Landero.WinControl
{
	/// <summary>
	/// 一行の文字を入力することができます
	/// </summary>
	/// <remarks>
	/// 一行の文字を入力することができる部品です。
	/// </remarks>
	[ToolboxBitmap(typeof(TextBox)), ToolboxItem(false)
		, 種類(typeof(テキストベース), DocUrl="/wincontrol/textbox.htm")
		, 説明("一行の文字を入力することができる部品です。")
	, DefaultEvent("内容が変化した")
	]
	#region クラス Landero.WinControl.テキスト
	public class テキスト : TextBox, ILanderoClass
	{
		/// <summary>
		/// テキストを内容が変化した
		/// </summary>
		public event EventHandler 内容が変化した;

		protected override void OnTextChanged(EventArgs e)
		{
			// 内容が変化した is raised before base.OnTextChanged, so its handlers run ahead of
			// TextChanged handlers.
			if (this.内容が変化した != null)
			{
				this.内容が変化した(this, e);
			}
			base.OnTextChanged(e);
		}

		/// <summary>
		/// 部品を{16}伏せ字
		/// </summary>
		[説明("パスワード入力欄として利用する場合に利用する伏せ字")]
		[Category("Appearance")]
		public char パスワード文字
		{
			get
			{
				return this.PasswordChar;
			}
			set
			{
				this.PasswordChar = value;
			}
		}
		/// <summary>
		/// 部品を{17}伏字使用
		/// </summary>
		[説明("パスワード入力欄として利用する場合に利用するかどうか")]
		[Category("Appearance")]
		public bool パスワード表示
		{
			get
			{
				// When UseSystemPasswordChar is true, the system mask character is used instead of
				// パスワード文字.
				return this.UseSystemPasswordChar;
			}
			set
			{
				this.UseSystemPasswordChar = value;
			}
		}

		/// <summary>
		/// 部品を{配置}
		/// </summary>
		[説明("文字の配置")]
		[Category("Layout")]
		public HorizontalAlignment 文字配置
		{
			get
			{
				return this.TextAlign;
			}
			set
			{
				this.TextAlign = value;
			}
		}

		/// <summary>
		/// 行間をフォントの高さで指定する
		/// </summary>
		[説明("行間")]
		[Category("Appearance")]
		public int 行間
		{
			get
			{
				return this.FontHeight;
			}
			set
			{
				this.FontHeight = value;
			}
		}

		/// <summary>
		/// 改行キーで改行文字を入力するかどうか
		/// </summary>
		[説明("改行キーで改行文字を入力するかどうか")]
		[Category("Behavior")]
		public bool 改行優先
		{
			get
			{
				return this.AcceptsReturn;
			}
			set
			{
				// AcceptsReturn only matters once Multiline is on, as in テキスト領域.
				this.AcceptsReturn = value;
			}
		}
	}

	#endregion

	#region クラス Landero.WinControl.テキスト領域
	/// <summary>
	/// 複数行の文章を入力することができます
	/// </summary>
	/// <remarks>
	/// 複数行の文章を入力することができる部品です。
	/// メモ帳と同等の機能を持っています。
	/// </remarks>
	[ToolboxBitmap(typeof(テキスト領域), "Resources.MultiLineTextBox.bmp")
		, ToolboxItem(false)
		, 種類(typeof(テキストベース), DocUrl="/wincontrol/textbox.htm")
		, 説明("複数行の文章を入力することができる部品です。\r\n\tメモ帳と同等の機能を持っています。")
		, DefaultEvent("内容が変化した")
	]
	public class テキスト領域 : テキスト
	{
		public テキスト領域()
		{
			this.Multiline = true;
			this.AcceptsTab = true;
			this.ScrollBars = ScrollBars.Both;
			// Wrapping is turned off so that the horizontal part of ScrollBars.Both can appear. A
			// multiline TextBox shows no horizontal scrollbar while WordWrap is true.
			this.WordWrap = false;
			// Gives the multi-line box a 100 by 100 starting size.
			this.Size = new System.Drawing.Size(100,100);
		}


		
		/// <summary>
		/// {折り返しされるかどうか}
		/// </summary>
		[説明("テキストを幅で折り返すかどうか")]
		[Category("Behavior")]
		public bool 折り返し
		{
			get
			{
				return this.WordWrap;
			}
			set
			{
				this.WordWrap = value;
			}
		}

		
	}
	#endregion
}
