/*
 * Asks the user for a line of text through an InputDialog. It keeps the entered text in that
 * dialog's Value, which is what both 入力 and 内容 return. It also records whether the last prompt was
 * cancelled.
 */
using System.Windows.Forms;
using Landero.CoreLibrary;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 文字列を入力する画面を表します。
	/// </summary>
	[種類(DocUrl = "html/core/dialog/inputdialog.htm")]
	public class 入力画面 : ILanderoStaticClass
	{
		private InputDialog 窓 = new InputDialog();

		[自分("で")]
		[手順("入力")]
		public string 入力([を] string メッセージ)
		{
			// The message is passed to InputDialog.ShowDialog, and the returned result decides
			// whether the prompt was cancelled.
			DialogResult result = 窓.ShowDialog(メッセージ);
			m_cancel = result == DialogResult.Cancel;
			if (m_cancel)
				窓.Value = "";
			return 窓.Value;
		}

		public string 内容
		{
			get { return 窓.Value; }
			set { 窓.Value = value; }
		}
		public string タイトル
		{
			get { return 窓.Title; }
			set { 窓.Title = value; }
		}

		public bool パスワード入力
		{
			get { return 窓.Password; }
			set { 窓.Password = value; }
		}

		private bool m_cancel = false;
		public bool キャンセル
		{
			get { return m_cancel; }
		}
	}
}
