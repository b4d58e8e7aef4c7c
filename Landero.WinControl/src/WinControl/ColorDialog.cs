/*
 * Shows a Windows Forms color picker as a modal dialog and exposes its options and chosen color as
 * properties that read and write straight through to the one ColorDialog held in Dialog. The usual
 * order is to set options, call 表示, then read 色 or 結果 along with キャンセル. Only 表示 updates the cancel
 * flag, so キャンセル reflects the latest display and is false before the first one.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Landero.WinControl
{
	/// <summary>
	/// 色を選択する画面を表します。
	/// </summary>
	[種類(DocUrl = "/core/dialog/colordialog.htm")]
	[説明("色を選択する画面です。")]
	[メインスレッド]
	public class 色選択画面 : ILanderoStaticClass
	{
		/// <summary>
		/// 初期化を行います。
		/// </summary>
		public 色選択画面() { }

		private Form form;
		private bool isCanceled;

		/// <summary>
		/// ダイアログを表示します。
		/// </summary>
		[説明("色の選択画面を表示します。")]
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
		[説明("すでに作成したユーザ定義の色や選択済みの色をすべて初期状態にします。")]
		[自分を]
		public void クリア() { Dialog.Reset(); }

		/// <summary>
		/// 選択された色を取得・設定します。
		/// </summary>
		[説明("選択された色")]
		public Color 色
		{
			get { return Dialog.Color; }
			// Both 色 and 結果 read this same Dialog.Color, so a color set here is what 結果 returns
			// until the user picks another.
			set { Dialog.Color = value; }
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
		/// すべての色を基本色にするかどうかを取得・設定します。
		/// </summary>
		[説明("使用可能なすべての色を基本色セットとするかどうか")]
		public bool 全色使用
		{
			get { return Dialog.AnyColor; }
			set { Dialog.AnyColor = value; }
		}

		/// <summary>
		/// ダイアログが開いたときにユーザが色を定義するためのコントロールを表示するかどうかを取得・設定します。
		/// </summary>
		[説明("色の作成画面を表示した状態にするかどうか")]
		public bool 色作成画面
		{
			get { return Dialog.FullOpen; }
			set { Dialog.FullOpen = value; }
		}

		/// <summary>
		/// ユーザが自分で色を定義できるかどうかを取得・設定します。
		/// </summary>
		[説明("色の作成をできるようにするかどうか")]
		public bool 色作成可能
		{
			get { return Dialog.AllowFullOpen; }
			set { Dialog.AllowFullOpen = value; }
		}

		/// <summary>
		/// ユーザが単色のみを選択できるかどうかを取得・設定します。
		/// </summary>
		[説明("選択できる色を純色のみとするかどうか")]
		public bool 純色のみ
		{
			get { return Dialog.SolidColorOnly; }
			set { Dialog.SolidColorOnly = value; }
		}

		/// <summary>
		/// ユーザが作成したすべてのカスタムカラーを取得・設定します。
		/// </summary>
		[説明("色選択画面で作成した色の一覧(16色)")]
		public int[] ユーザ定義色一覧
		{
			// Each element is an integer color value; the attribute text describes this as a list
			// of 16 colors.
			get { return Dialog.CustomColors; }
			set { Dialog.CustomColors = value; }
		}

		/// <summary>
		/// 選択した色を取得します。
		/// </summary>
		public Color 結果
		{
			get { return Dialog.Color; }
		}

		/// <summary>
		/// The dialog is created once per instance, so options, custom colors and the last color
		/// persist across repeated 表示 calls until クリア resets them.
		/// </summary>
		private ColorDialog Dialog = new ColorDialog();
	}
}
