/*
 * Shows a Windows Forms page-setup dialog modally, linked to a プリンタ whose Document is handed to
 * the PageSetupDialog held in Dialog. 表示 first makes sure a printer is attached, then shows the
 * dialog and records whether it was cancelled. The option properties write straight through to
 * Dialog, and 結果 reads the printer name from the dialog's settings.
 */
using System.Windows.Forms;

namespace Landero.WinControl
{
	/// <summary>
	/// ページ設定を選択する画面を表します。
	/// </summary>
	[種類(DocUrl = "/core/dialog/pagedialog.htm"), 説明("ページ設定を選択する画面です。")]	
	[メインスレッド]
	public class ページ設定画面 : ILanderoStaticClass
	{
		/// <summary>
		/// 初期化を行います。
		/// </summary>
		public ページ設定画面() { }

		private bool isCanceled;
		private プリンタ printer;

		/// <summary>
		///ページ設定画面を表示します。
		/// </summary>
		[説明("ページ設定画面を表示します。")]
		[自分を]
		public bool 表示()
		{
			if (printer == null)
			{
				// This goes through the プリンタ property instead of the field, so Dialog.Document is
				// also set. PageSetupDialog.ShowDialog throws ArgumentException when it has no
				// document or settings.
				this.プリンタ = new プリンタ();
			}

			var result = Dialog.ShowDialog();
			// Only DialogResult.Cancel counts as cancelled; any other result makes 表示 return true.
			isCanceled = (result == DialogResult.Cancel);
			return (!isCanceled);
		}


		/// <summary>
		///すべて初期状態にします。
		/// </summary>
		[説明("すべて初期状態にします。")]
		[自分を]		
		public void クリア() { Dialog.Reset(); }

		/// <summary>
		/// 対象プリンタを指定します。
		/// </summary>
		[説明("対象となるプリンタ")]
		public プリンタ プリンタ
		{
			get { return printer; }
			set
			{
				printer = value;
				// The field is assigned first, so a null value is stored in printer before
				// value.Document throws NullReferenceException, and Dialog.Document is left
				// unchanged.
				Dialog.Document = value.Document;
			}
		}

		/// <summary>
		/// ダイアログでキャンセルボタンが押されたかを求めます。
		/// </summary>
		[説明("設定画面をキャンセルしたかどうか")]
		public bool キャンセル
		{
			get { return isCanceled; }
		}
		
		/// <summary>
		/// 余白選択部分を有効にするかを取得・設定します。
		/// </summary>
		[説明("余白設定を表示するかどうか")]
		public bool 余白設定
		{
			get { return Dialog.AllowMargins; }
			set { Dialog.AllowMargins = value; }
		}

		/// <summary>
		/// 用紙の方向選択部分を表示するかを取得・設定します。
		/// </summary>
		[説明("用紙方向設定を表示するかどうか")]
		public bool 用紙方向設定
		{
			get { return Dialog.AllowOrientation; }
			set { Dialog.AllowOrientation = value; }
		}

		/// <summary>
		/// 用紙選択部分を有効にするかを取得・設定します。
		/// </summary>
		[説明("用紙設定を表示するかどうか")]
		public bool 用紙設定
		{
			get { return Dialog.AllowPaper; }
			set { Dialog.AllowPaper = value; }
		}

		/// <summary>
		/// プリンタボタンを表示するかを取得・設定します。
		/// </summary>
		[説明("印刷ボタンを表示するかどうか")]
		public bool 印刷ボタン
		{
			get { return Dialog.AllowPrinter; }
			set { Dialog.AllowPrinter = value; }
		}

		/// <summary>
		/// 設定されたプリンタ名を取得します。
		/// </summary>
		public string 結果
		{
			// The name comes from the PrinterSettings of the assigned document, so it follows
			// whatever printer the user chose in the dialog.
			get { return this.Dialog.PrinterSettings.PrinterName; }
		}

		/// <summary>
		/// ページ設定を表します。
		/// </summary>
		private PageSetupDialog Dialog = new PageSetupDialog();
	}
}
