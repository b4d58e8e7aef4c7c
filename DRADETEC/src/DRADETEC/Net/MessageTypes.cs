namespace DRADETEC.Net
{
	/// <summary>
	/// 送受信ログのメッセージの向きを表します。
	/// </summary>
	public enum MessageTypes
	{
		/// <summary>サーバーへ送信したメッセージ</summary>
		Send,
		/// <summary>サーバーから受信したメッセージ</summary>
		Receive,
	}
}
