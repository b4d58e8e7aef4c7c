/*
 * Wraps a SaveFileDialog. 表示 shows the dialog modally over Parent, records whether the user
 * cancelled, and on success keeps the chosen name. The remaining properties read and write the
 * dialog directly, and Dialog hands the same dialog to the base class ファイル選択画面.
 */
using System.IO;
using Landero.CoreLibrary;

namespace Landero.WinControl
{
	/// <summary>
	/// 保存画面 の概要の説明です。
	/// </summary>
	[説明("保存するファイルを選択する画面です。"), メインスレッド]
	[種類(DocUrl = @"/core/dialog/savedialog.htm")]
	public class 保存画面 : ファイル選択画面, ILanderoStaticClass, ILanderoClass
	{
		private System.Windows.Forms.SaveFileDialog SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
		private System.Windows.Forms.Form Parent;
		/// <summary>
		/// Starts as brirevo.クラス.カレントディレクトリ and changes only after a dialog that was not cancelled;
		/// the public ファイル名 property reads the dialog, not this field.
		/// </summary>
		private string ファイル名_ = brirevo.クラス.カレントディレクトリ;
		private bool キャンセル_;

		/// <summary>
		/// 保存する画面を表示します。
		///		ファイルが指定された場合は○、キャンセルされた場合は×が表されます
		/// </summary>
		/// <returns>結果 成功かどうか</returns>
		[説明("保存する画面を表示します。\r\n		ファイルが指定された場合は○、キャンセルされた場合は×が表されます"), 自分を()]
		public bool 表示()
		{
			var res = SaveFileDialog.ShowDialog(Parent);
			// Only Cancel counts as cancelling, so any other result is treated as a chosen file.
			キャンセル_ = res == System.Windows.Forms.DialogResult.Cancel;
			if (!キャンセル_)	            //キャンセルされずに
				ファイル名_ = SaveFileDialog.FileName;       //ファイル名を格納

			// Returns the opposite of キャンセル_, so it stays consistent with what the キャンセル property
			// later reports.
			return !キャンセル_;
		}

		/// <summary>
		/// ダイアログ ボックスを呼び出すために保存ファイル ボックスによって使用される共通ダイアログ ボックスを表します 
		/// </summary>
		protected override System.Windows.Forms.FileDialog Dialog
		{get {return SaveFileDialog;}}

		/// <summary>
		/// 選択したファイル名
		/// </summary>
		[説明("選択されたファイル名")]
		public string ファイル名
		{
			get { return SaveFileDialog.FileName; }
			set { SaveFileDialog.FileName = value; }
		}
		/// <summary>
		/// 選択したファイル
		/// </summary>
		[説明("選択されたファイル名")]
		public ファイル情報 選択ファイル
		{
			get { return ファイル情報.Create( SaveFileDialog.FileName ); }
			// Assigning null passes null to the dialog's FileName instead of reading 内容.
			set { SaveFileDialog.FileName = value == null ? null : value.内容; }
		}
		/// <summary>
		/// ファイル上書きを促すかどうか
		/// </summary>
		[説明("ファイルを上書きして良いか確認します")]
		public bool 上書き確認
		{
			get { return SaveFileDialog.OverwritePrompt; }
			set { SaveFileDialog.OverwritePrompt = value; }
		}
		/// <summary>
		/// 存在しないファイルの場合に作成することを確認するかどうか
		/// </summary>
		[説明("存在しないファイルの場合に作成することを確認するかどうか")]
		public bool 作成確認
		{
			get { return SaveFileDialog.CreatePrompt; }
			set { SaveFileDialog.CreatePrompt = value; }
		}
		/// <summary>
		/// キャンセルされたかどうか
		/// </summary>
		[説明("キャンセルボタンが押されたかどうかを表します")]
		public bool キャンセル
		{
			get { return キャンセル_; }
		}

		/// <summary>
		/// Same as 選択ファイル, so each read builds a new ファイル情報 from the dialog's current FileName.
		/// </summary>
		public ファイル情報 結果 => 選択ファイル;
	}
}
