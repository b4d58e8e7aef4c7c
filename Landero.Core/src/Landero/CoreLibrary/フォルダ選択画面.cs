/*
 * Shows a FolderBrowserDialog and records whether the user cancelled. The chosen path is read back
 * through フォルダ名, and 結果 returns the same value. The remaining properties pass straight through to
 * the dialog.
 */
using System;
using System.Windows.Forms;
using brirevo;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// フォルダを選択する画面を表します。
	/// </summary>
	[メインスレッド]
	[種類(DocUrl = "html/core/dialog/folderdialog.htm")]
	public class フォルダ選択画面 : ILanderoDialog
	{
		private System.Windows.Forms.Form m_owner;
		private FolderBrowserDialog 窓 = new FolderBrowserDialog();
		private bool m_cancel;

		[自分("を")]
		public bool 表示()
		{
			// m_owner is passed as the owner window. A null owner is accepted by ShowDialog.
			DialogResult result = 窓.ShowDialog(m_owner);
			// Only Cancel counts as cancelled. Any other DialogResult makes 表示 report success.
			m_cancel = result == DialogResult.Cancel;
			return !m_cancel;
		}

		public string フォルダ名
		{
			get { return FileUtils.YenSuffix(窓.SelectedPath); }
			set { 窓.SelectedPath = value; }
		}

		public bool 新しいフォルダボタン
		{
			get { return 窓.ShowNewFolderButton; }
			set { 窓.ShowNewFolderButton = value; }
		}
		public string 説明
		{
			get { return 窓.Description; }
			set { 窓.Description = value; }
		}

		public Environment.SpecialFolder ルートフォルダ
		{
			get { return 窓.RootFolder; }
			set { 窓.RootFolder = value; }
		}

		public bool キャンセル
		{
			get { return m_cancel; }
		}

		public string 結果
		{
			// Goes through the フォルダ名 getter, so it returns the same text that property returns.
			get { return フォルダ名; }
		}
	}
}
