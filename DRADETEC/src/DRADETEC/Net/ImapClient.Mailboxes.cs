/*
 * Ties each mailbox read from the server back to this client.
 */
namespace DRADETEC.Net
{
	public partial class ImapClient
	{
		/// <summary>
		/// 読み込んだメールボックスをこのクライアントに結び付けます
		/// </summary>
		private void InitializeMailbox(Mailbox mailbox)
		{
			mailbox.Client = this;
		}
	}
}
