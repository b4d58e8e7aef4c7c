using System;

namespace DRADETEC.Net
{
	/// <summary>メッセージを受信した時のイベントを処理するメソッドを表します。</summary>
	public delegate void MessageReceiveHandler(object sender, MessageArgs e);

	internal class ImapProtocolException : Exception
	{
		internal ImapProtocolException()
		{
		}
	}

	/// <summary>メッセージ通信関係のイベント(Received Event or Sended Event)</summary>
	/// <param name="Message">受信/送信したメッセージ</param>
	/// <param name="Type">メッセージータイプ</param>
	public class MessageArgs : EventArgs
	{
		/// <summary>受信/送信メッセージ</summary>
		public readonly string Message;
		/// <summary>メッセージータイプ</summary>
		public readonly MessageTypes Type;
		/// <summary>受信/送信日時</summary>
		public readonly DateTime Date;

		/// <summary>初期化</summary>
		/// <param name="Message">受信/送信したメッセージ</param>
		/// <param name="Type">メッセージータイプ</param>
		public MessageArgs(string Message, MessageTypes Type)
		{
			this.Message = Message;
			this.Type = Type;
			// Records local time at the moment the args are created.
			Date = DateTime.Now;
		}
	}
}
