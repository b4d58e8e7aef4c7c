/*
 * Exposes two Windows Forms controls to Landero scripts under Japanese member names. マスクテキスト keeps
 * no state of its own, and each of its properties forwards straight to the matching MaskedTextBox
 * member. ActiveX部品 turns a ProgID or a brace-wrapped class ID into the string that AxHost needs.
 * It then keeps the hosted COM object once AxHost has attached its interfaces.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl
{
	[Landero.説明("特定の書式にあわせたテキストだけを入力することができる部品です。")]
	[種類(typeof(テキストベース),DocUrl="/wincontrol/maskedtextbox.htm")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(MaskedTextBox))]
	public class マスクテキスト : System.Windows.Forms.MaskedTextBox , ILanderoClass
	{
		[System.ComponentModel.Category("Appearance")]
		public string 書式
		{
			get
			{
				return this.Mask;
			}
			set
			{
				this.Mask = value;
			}
		}

		[System.ComponentModel.Category("Appearance")]
		public bool アスキー文字のみ
		{
			get
			{
				return this.AsciiOnly;
			}
			set
			{
				this.AsciiOnly = value;
			}
		}
		/// <summary>
		/// Each member takes its value from MaskFormat, so casting between this enum and MaskFormat
		/// leaves the value unchanged.
		/// </summary>
		[列挙体(typeof(MaskFormat))]
		public enum マスク内容形態
		{
			入力テキストのみ = MaskFormat.ExcludePromptAndLiterals,
			定型文字 = MaskFormat.IncludeLiterals,
			未入力文字 = MaskFormat.IncludePrompt,
			すべて = MaskFormat.IncludePromptAndLiterals

		}

		/// <summary>
		/// MaskCompleted is true once every required mask position is filled. 全文字入力済み below uses
		/// MaskFull, which also demands the optional positions.
		/// </summary>
		public bool 入力済み
		{
			get
			{
				return this.MaskCompleted;
			}
		}

		public bool 全文字入力済み
		{
			get
			{
				return this.MaskFull;
			}
		}

		[System.ComponentModel.Category("Appearance")]
		public char 未入力文字
		{
			get {
				return this.PromptChar;
			}
			set {
				this.PromptChar=value;
			}
		}

		[System.ComponentModel.Category("Action")]
		public bool 未入力文字可能
		{
			get
			{
				return this.AllowPromptAsInput;
			}
			set
			{
				this.AllowPromptAsInput = value;
			}
		}

		[System.ComponentModel.Category("Action")]
		public bool 定型文字入力可能
		{
			get
			{
				return this.SkipLiterals;
			}
			set
			{
				this.SkipLiterals = value;
			}
		}

		[System.ComponentModel.Category("Behavior")]
		public MaskFormat クリップボード内容形態
		{
			get
			{
				return this.CutCopyMaskFormat;
			}
			set
			{
				this.CutCopyMaskFormat = value;
			}
		}

		[System.ComponentModel.Category("Behavior")]
		public MaskFormat 内容形態
		{
			get
			{
				return this.TextMaskFormat;
			}
			set
			{
				this.TextMaskFormat = value;
			}
		}

		public マスクテキスト()
		{
		}
	}


	[Landero.説明("")]
	public class ActiveX部品:AxHost , ILanderoClass
	{
		/// <summary>
		/// A string starting with a brace is treated as a class ID and passed through untouched.
		/// Any other string is looked up as a ProgID and turned into its GUID string. An
		/// unregistered ProgID raises ArgumentException here, before the base constructor runs.
		/// </summary>
		private static string クラスIDを取得(string 識別子)
		{
			if(識別子.StartsWith("{"))
            {
				return 識別子;
            }
			var type = System.Type.GetTypeFromProgID(識別子);
			if (type == null) {
				throw new ArgumentException(識別子+"に対するActiveX部品がみつかりません");
            }

			return type.GUID.ToString();
		}
		public ActiveX部品(String 型) : base(クラスIDを取得(型)){
		}

		object 本体オブジェクト;

		protected override void AttachInterfaces()
		{
			base.AttachInterfaces();
			// The field is set only here, so 本体 returns null until AxHost has called this
			// override.
			this.本体オブジェクト = this.GetOcx();
		}

		public object 本体
        {
			get
            {
				return this.本体オブジェクト;
            }
        }
	}
}
