/*
 * Reports script messages to the user: errors, plain messages and warnings appear as Windows Forms
 * message boxes, while Write and WriteLine send log text to the console.
 */
using System;
using System.Text;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	public class WinFormMessageNotifier : IMessageNotifier, IIreHostService, IMessageLogger
	{
		public bool ShowError(string メッセージ)
		{
			// Returns true only when the user presses OK.
			return (System.Windows.Forms.MessageBox.Show(メッセージ, "問題が発生しました", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.OK);
		}

		public void ShowMessage(string メッセージ, string タイトル)
		{
			// The box is modal, so the call waits until it is closed; the button pressed is
			// ignored.
			System.Windows.Forms.MessageBox.Show(メッセージ, タイトル, System.Windows.Forms.MessageBoxButtons.OK);
		}

		public void ShowWarning(string メッセージ, string タイトル)
		{
			System.Windows.Forms.MessageBox.Show(メッセージ, タイトル, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}

		public void Write(string メッセージ)
		{
			// No newline is added here; WriteLine ends the line.
			Console.Write(メッセージ);
		}

		public void WriteLine()
		{
			Console.WriteLine();
		}
	}
}
