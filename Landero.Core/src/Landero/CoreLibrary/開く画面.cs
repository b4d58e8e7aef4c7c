/*
 * Shows an OpenFileDialog and keeps the names chosen on the last successful showing in m_result.
 * ファイル名, ファイル名一覧 and 結果 all read that array. Their setters instead preset the dialog's FileName,
 * so a value that is set is not read back until after 表示.
 */
using System.Windows.Forms;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// ファイルを開く画面を表します。
	/// </summary>
	[種類(DocUrl = "html/core/dialog/opendialog.htm")]
	[メインスレッド]
	public class 開く画面 : ファイル選択画面, ILanderoDialog
	{
		private OpenFileDialog 窓 = new OpenFileDialog();
		private Form m_owner;
		private bool m_cancel = false;
		private string[] m_result = new string[0];

		[自分("を")]
		public bool 表示()
		{
			DialogResult result = 窓.ShowDialog(m_owner);
			// On cancel m_result keeps the previous selection, so the name getters still return
			// the last accepted files.
			m_cancel = result == DialogResult.Cancel;
			if (!m_cancel)
				m_result = 窓.FileNames;
			return !m_cancel;
		}

		protected override FileDialog Dialog
		{
			get { return 窓; }
		}
		public string ファイル名
		{
			get
			{
				// Before any successful 表示 the array is empty, so this returns null.
				if (m_result.Length == 0)
					return null;
				return m_result[0];
			}
			set { 窓.FileName = value; }
		}
		public string[] ファイル名一覧
		{
			get { return m_result; }
			// Only the first element presets the dialog. An empty array throws
			// IndexOutOfRangeException.
			set { 窓.FileName = value[0]; }
		}

		public bool 複数選択
		{
			get { return 窓.Multiselect; }
			set { 窓.Multiselect = value; }
		}

		public bool キャンセル
		{
			get { return m_cancel; }
		}

		public string 結果
		{
			get { return ファイル名; }
		}
	}
}
