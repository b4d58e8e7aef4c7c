/*
 * Shows a Windows Forms folder browser as a modal dialog and exposes its options through
 * properties backed by the single FolderBrowserDialog in Dialog. 表示 shows it and records whether
 * it was cancelled. The selected path is offered two ways: as a string through フォルダ名, and as a
 * フォルダ情報 through 選択フォルダ and 結果. All of these share the same Dialog.SelectedPath.
 */
using System;
using System.IO;
using System.Windows.Forms;
using brirevo;
using Landero.CoreLibrary;

namespace Landero.WinControl
{
	/// <summary>
	/// フォルダを選択する画面を表します。	
	/// </summary>
	[種類(DocUrl = "/core/dialog/folderdialog.htm"), 説明("フォルダを選択する画面です。")]	
	[メインスレッド]
	public class フォルダ選択画面 : ILanderoStaticClass
	{
		/// <summary>
		/// 初期化を行います。
		/// </summary>
		public フォルダ選択画面() { }		

		private Form form;
		private bool isCanceled;


		/// <summary>
		/// ダイアログを表示します。
		/// </summary>
		/// <returns>"OK"の場合はtrue、"キャンセル"の場合はfalse</returns>		
		[自分を, 説明("フォルダ選択画面を表示します。\r\n\t\t" +
					"フォルダが指定された場合は○、キャンセルされた場合は×が表されます")]
		public bool 表示()
		{
			System.Windows.Forms.DialogResult result = Dialog.ShowDialog((IWin32Window)form);
			isCanceled = (result == DialogResult.Cancel);

			return (!isCanceled);
		}

		/// <summary>
		/// 選択されたフォルダ名を取得します。
		/// </summary>
		[説明("選択されたフォルダ名")]
		public string フォルダ名
		{
			// The getter passes the path through FileUtils.YenSuffix, while the setter stores the
			// value unchanged, so a path read back can differ from the one that was set.
			get { return brirevo.FileUtils.YenSuffix(Dialog.SelectedPath); }
			set { Dialog.SelectedPath = value; }
		}

		/// <summary>
		/// 選択されたフォルダ名を取得・設定します。
		/// </summary>
		[説明("選択されたフォルダ名")]
		public フォルダ情報 選択フォルダ
		{
			get { return フォルダ情報.Create(Dialog.SelectedPath); }
			// The setter reads value.内容, so assigning null throws NullReferenceException before
			// SelectedPath changes.
			set { Dialog.SelectedPath = value.内容; }
		}

		/// <summary>
		/// 「新しいフォルダ」ボタンの表示・非表示を切り替えます。
		/// </summary>		
		[説明("新しいフォルダボタンを表示するかどうか")]
		public bool 新しいフォルダボタン
		{
			get { return Dialog.ShowNewFolderButton; }
			set { Dialog.ShowNewFolderButton = value; }
		}

		/// <summary>
		/// 「説明文」を取得・設定します。
		/// </summary>
		[説明("説明文")]
		public string 説明
		{
			get { return Dialog.Description; }
			set { Dialog.Description = value; }
		}

		/// <summary>
		/// ルートフォルダを取得・設定します。
		/// </summary>
		[説明("ルートフォルダ")]
		public Environment.SpecialFolder ルートフォルダ
		{
			get { return Dialog.RootFolder; }
			set { Dialog.RootFolder = value; }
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
		/// 選択したフォルダを取得します。
		/// </summary>
		public フォルダ情報 結果
		{
			// Each read goes through 選択フォルダ, which calls フォルダ情報.Create on the current
			// SelectedPath.
			get { return this.選択フォルダ; }
		}

		private FolderBrowserDialog Dialog = new FolderBrowserDialog();
	}
}
