/*
 * Shows a Windows Forms font picker as a modal dialog and exposes the chosen font, its name, its
 * color and the dialog options as properties backed by the one FontDialog in Dialog. 表示 shows it
 * and records whether it was cancelled, so キャンセル reflects the latest display. フォント, フォント名 and 結果
 * all reflect the same Dialog.Font.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Landero.WinControl
{
	/// <summary>
	/// フォントや文字の大きさを選択する画面を表します。	
	/// </summary>	
	[種類(DocUrl = "/core/dialog/fontdialog.htm"), 説明("フォントや文字の大きさを選択する画面です。 ")]	
	[メインスレッド]
	public class フォント選択画面 : ILanderoStaticClass
	{
		/// <summary>
		/// 初期化を行います。
		/// </summary>
		public フォント選択画面() { }

		private Form form;
		private bool isCanceled;

		/// <summary>
		/// ダイアログを表示します。
		/// </summary>
		[自分を]
		public bool 表示()
		{
			System.Windows.Forms.DialogResult result = Dialog.ShowDialog((IWin32Window)form);
			// Only DialogResult.Cancel counts as cancelled; any other result makes 表示 return true.
			isCanceled = (result == DialogResult.Cancel);

			return (!isCanceled);
		}

		/// <summary>
		/// 他のプロパティをすべて初期状態にします。
		/// </summary>
		[自分を]
		public void クリア() { Dialog.Reset(); }

		/// <summary>
		/// ユーザが選択したフォントを取得・設定します。
		/// </summary>
		[説明("選択したフォント")]
		public Font フォント
		{
			get { return Dialog.Font; }
			set { Dialog.Font = value; }
		}

		/// <summary>
		/// ユーザが選択したフォントの名前を取得・設定します。
		/// </summary>
		/// <exception cref="System.InvalidOperationException">存在しないフォント名を設定しようとしたとき</exception>
		[説明("選択したフォント名")]
		public string フォント名
		{
			get { return Dialog.Font.Name; }
			// The new Font takes only the name and the current size, so the two-argument
			// constructor gives it regular style, and any bold or italic from the previous font is
			// dropped.
			set { Dialog.Font = new Font(value, Dialog.Font.Size); }
		}

		/// <summary>
		/// ダイアログでキャンセルボタンが押されたかを求めます。
		/// </summary>
		[説明("キャンセルボタンが押されたかどうかを表します")]
		public bool キャンセル
		{
			get { return isCanceled; }
		}

		/// <summary>
		/// 結果を取得します。
		/// </summary>
		public Font 結果
		{
			// This returns the same object as フォント, without a separate copy.
			get { return this.フォント; }
		}

		/// <summary>
		/// 選択したフォントの色を取得・設定します。
		/// </summary>
		[説明("文字の色")]
		public Color 文字色
		{
			// FontDialog uses this color only when 文字色選択可能 is true.
			get { return Dialog.Color; }
			set { Dialog.Color = value; }
		}

		/// <summary>
		/// 色の選択を許可するかどうかを取得・設定します。
		/// </summary>
		[説明("文字の色を選択できるかどうか")]
		public bool 文字色選択可能
		{
			get { return Dialog.ShowColor; }
			set { Dialog.ShowColor = value; }
		}

		/// <summary>
		/// ダイアログ内で取り消し線、下線、および色のオプションが表示されるかどうかを取得・設定します。
		/// </summary>
		[説明("取り消し線や下線、文字色といった文字修飾ができるかどうか")]
		public bool 飾り選択可能
		{
			get { return Dialog.ShowEffects; }
			set { Dialog.ShowEffects = value; }
		}

		/// <summary>
		/// フォント選択画面。
		/// </summary>
		private FontDialog Dialog = new FontDialog();

	}
}
