namespace DRADETEC.Net
{
	/// <summary>メッセージを送信した時のイベントを処理するメソッドを表します。</summary>
	public delegate void MessageSendHandler(object sender, MessageArgs e);
}
