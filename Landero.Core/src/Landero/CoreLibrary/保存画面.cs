/*
 * Shows a SaveFileDialog and exposes the chosen name and the save prompts. All settings shared
 * with the open dialog reach the same SaveFileDialog through the Dialog override.
 */
using System.Windows.Forms;

using brirevo.Windows.Forms;
using System.Drawing.Drawing2D;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// ファイルを保存する画面を表します。
	/// </summary>
	[種類(DocUrl = "html/core/dialog/savedialog.htm")]
	[メインスレッド]
	public class 保存画面 : ファイル選択画面, ILanderoDialog
	{
		private SaveFileDialog 窓 = new SaveFileDialog();
		private Form m_owner;
		private bool m_cancel = false;
		private string m_result = "";

		[自分("を")]
		public bool 表示()
		{
			DialogResult result = 窓.ShowDialog(m_owner);
			// On cancel the earlier m_result is kept rather than cleared.
			m_cancel = result == DialogResult.Cancel;
			if (!m_cancel)
				m_result = 窓.FileName;
			return !m_cancel;
		}

		protected override FileDialog Dialog
		{
			get { return 窓; }
		}
		public string ファイル名
		{
			get { return 窓.FileName; }
			set { 窓.FileName = value; }
		}

		public bool 上書き確認
		{
			get { return 窓.OverwritePrompt; }
			set { 窓.OverwritePrompt = value; }
		}

		public bool 作成確認
		{
			get { return 窓.CreatePrompt; }
			set { 窓.CreatePrompt = value; }
		}

		public bool キャンセル
		{
			get { return m_cancel; }
		}

		public string 結果
		{
			// Reads the dialog's FileName directly, so after a cancel it holds whatever name the
			// dialog has at that point.
			get { return 窓.FileName; }
		}
	}
}
