/*
 * Asks the user for text in a modal input dialog, through two paths. 入力 reuses the Dialog instance
 * held in the class, so the settings made through 内容, タイトル, パスワード入力 and the other properties apply
 * to it. 聞く builds a new dialog on each call and takes its title from the host's application-title
 * service. Both paths set isCanceled and return an empty string on cancel.
 */
using System.Windows.Forms;
using Landero.CoreLibrary;

namespace Landero.WinControl
{
	/// <summary>
	/// ユーザに入力してもらうための画面
	/// </summary>

	[種類(DocUrl = " / core/dialog/inputdialog.htm"), 説明("ユーザに文字を入力してもらうための画面です。 ")]
	public class 入力画面 : ILanderoStaticClass
	{
		public 入力画面(){}

		[自分で, 動詞("入力")]
		public string 入力([を] string メッセージ)
		{
			// The message is passed to ShowDialog, and the entered text is read back from
			// Dialog.Value afterwards.
			var result = Dialog.ShowDialog(メッセージ);
			this.isCanceled = (result == DialogResult.Cancel);
			if (this.isCanceled)
			{
				// Because Value is cleared on cancel, both 入力 and 内容 return an empty string, so
				// callers can only tell a cancel from empty input through キャンセル.
				this.Dialog.Value = string.Empty;
			}
			return this.Dialog.Value;
		}

		[自分で]
		public string 聞く([をと, 省略] string メッセージ, IreHost host)
		{
			// A new dialog is used, so the settings made through this class's properties do not
			// apply here, and 内容 is left unchanged.
			var dialog = new Landero.CoreLibrary.InputDialog();


			// If the host returns no title service, the dialog keeps its default title; a null
			// host throws NullReferenceException on this line.
			var title = host.GetSerivce<IPApplicationTitleService>();
			DialogResult result;
			if (title != null)
			{
				var t = title.ProgramTitle;
				dialog.Title = t;
			}
			// The value starts empty, so the box is always blank however the instance's 内容 was
			// set.
			dialog.Value = string.Empty;
			result = dialog.ShowDialog(メッセージ);

			this.isCanceled = (result == DialogResult.Cancel);
			if (this.isCanceled)
			{
				dialog.Value = string.Empty;
			}
			return dialog.Value;
		}



		/// <summary>
		/// 入力された文字を設定、取得します
		/// </summary>
		public string 内容
		{
			get { return Dialog.Value; }
			set { Dialog.Value = value; }
		}

		/// <summary>
		/// ダイアログのタイトルを取得・設定します。
		/// </summary>
		public string タイトル
		{
			get { return Dialog.Title; }
			set { Dialog.Title = value; }
		}

		/// <summary>
		/// パスワード入力かどうかを取得・設定します。
		/// </summary>
		public bool パスワード入力
		{
			get { return Dialog.Password; }
			set { Dialog.Password = value; }
		}

		/// <summary>
		/// 入力する文字のIMEの状態を取得・設定します。
		/// </summary>
		public ImeMode IME状態
		{
			get { return Dialog.TextBoxImeMode; }
			set { Dialog.TextBoxImeMode = value; }
		}

		/// <summary>
		/// 入力可能な最大文字数を取得・設定します。
		/// </summary>
		public int 最大文字数
		{
			get { return Dialog.MaxLength; }
			set { Dialog.MaxLength = value; }
		}

		/// <summary>
		/// TextBoxを空欄にして「OK」ボタンを押すことを許可するかどうかを示す値を取得・設定します。
		/// </summary>
		public bool 空欄許可
		{
			get { return Dialog.AllowEmpty; }
			set { Dialog.AllowEmpty = value; }
		}

		/// <summary>
		/// 文字を複数行入力できるかどうかを取得、表示を変更します。
		/// </summary>
		public bool 複数行
		{
			get { return Dialog.MultiLine; }
			set { Dialog.MultiLine = value; }
		}

		/// <summary>
		/// ダイアログでキャンセルボタンが押されたかを求めます。
		/// </summary>
		public bool キャンセル
		{
			get { return isCanceled; }
		}

		/// <summary>
		/// キャンセルボタンが押されたかどうかを保持します。
		/// </summary>				
		private bool isCanceled;

		/// <summary>
		/// It is created once per instance, so 入力 calls keep the last entered value and the
		/// settings in between.
		/// </summary>
		private InputDialog Dialog = new InputDialog();
	}
}
