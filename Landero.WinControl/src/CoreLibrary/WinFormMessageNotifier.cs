/*
 * Shows script messages, warnings, errors and yes/no questions with MessageBox, and asks for text
 * with InputDialog.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.CoreLibrary
{
	public class WinFormMessageNotifier : IMessageNotifier
	{
		public bool ShowError( string メッセージ )
		{
			// Returns true only when the user picks OK on the error box.
			return MessageBox.Show( メッセージ,
				"ラプロ", MessageBoxButtons.
				OKCancel, MessageBoxIcon.Error ) == DialogResult.OK;
		}

		public void ShowMessage( PromptInfo message )
		{
			MessageBox.Show( message.Message, message.Title,
				MessageBoxButtons.OK );
		}

		public void ShowWarning( PromptInfo message )
		{
			MessageBox.Show( message.Message, message.Title,
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
		}

		#region ILanderoPrompt メンバ
		public bool Write( string メッセージ )
		{
			return false;
		}
		public bool WriteLine( string メッセージ )
		{
			return false;
		}

		public string Ask( PromptInfo message )
		{
			InputDialog dialog = new InputDialog();
			// Cancel, including closing the window, gives null, so callers can tell a cancelled
			// prompt from empty text.
			if( dialog.ShowDialog( message.Message ) == DialogResult.Cancel )
			{
				return null;
			}
			return dialog.Value;
		}

		public bool Confirm( PromptInfo message )
		{
			return MessageBox.Show( message.Message, message.Title,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes;
		}

		#endregion

		public void Clear()
		{
		}
	}
}
