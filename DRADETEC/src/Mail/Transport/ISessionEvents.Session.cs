using System;
using System.IO;
using DRADETEC.Net;

namespace Mail.Transport
{
	/// <summary>
	/// The part of a session that MailConnection drives: it hands the network stream and timeout
	/// to the session, runs it on the send thread, and routes its log messages back to the caller.
	/// </summary>
	abstract partial class ISessionEvents
	{
		private int timeoutSeconds;
		private volatile bool sessionEnd;

		/// <summary>
		/// Messages of a synchronous session, queued for the thread that waits on it.
		/// </summary>
		internal readonly ReceiveQueue ResultQueue = new ReceiveQueue();

		private bool AutoContent
		{
			get { return _SendAutoContent; }
			set { _SendAutoContent = value; }
		}

		/// <summary>送信したメッセージを通知します。</summary>
		public event MessageSendHandler Sended
		{
			add { AnyMessageSended += value; }
			remove { AnyMessageSended -= value; }
		}

		/// <summary>受信したメッセージを通知します。</summary>
		public event MessageReceiveHandler Received
		{
			add { AnyMessageReceived += value; }
			remove { AnyMessageReceived -= value; }
		}

		/// <summary>セッションの処理が終わったことを通知します。</summary>
		public event EventHandler ReceiveEvent
		{
			add { AnyEvent += value; }
			remove { AnyEvent -= value; }
		}

		/// <summary>
		/// True for a session queued without waiting (the first constructor argument); the
		/// connection then routes its messages through its own receive thread.
		/// </summary>
		internal bool bWasEnd
		{
			get { return IsAbort; }
		}

		/// <summary>
		/// True once the session has run to its end on the send thread.
		/// </summary>
		internal bool bWasSessionEnd
		{
			get { return sessionEnd; }
		}

		/// <summary>通信に使うストリーム</summary>
		protected Stream abh
		{
			get { return stream; }
		}

		/// <summary>送受信のタイムアウト秒数</summary>
		protected int abi
		{
			get { return timeoutSeconds; }
		}

		/// <summary>
		/// 受信したメッセージを記録し、通知します。
		/// </summary>
		protected void jk(MessageArgs e)
		{
			Log.Enqueue(new MessageQueue.QueueItem(MessageQueue.QueueItem.QueueItemKind.FromMessage, e));
			if (AnyMessageReceived != null)
			{
				AnyMessageReceived(this, e);
			}
		}

		/// <summary>
		/// 通信に使うストリームとタイムアウト秒数を設定します。
		/// </summary>
		protected void jk(Stream stream, int timeoutSeconds)
		{
			this.stream = stream;
			this.timeoutSeconds = timeoutSeconds;
		}

		/// <summary>
		/// Runs the session over the given stream. ReceiveEvent is raised before the session is
		/// marked ended, so a waiting caller sees the work of its handlers.
		/// </summary>
		internal void Send(Stream stream, int timeoutSeconds)
		{
			jk(stream, timeoutSeconds);
			MessageSendHandler sended = null;
			MessageReceiveHandler received = null;
			if (!bWasEnd)
			{
				sended = delegate(object sender, MessageArgs e) { ResultQueue.SetData(new ReceiveQueue.DataArgs(ReceiveQueue.DataKinds.SendResult, e)); };
				received = delegate(object sender, MessageArgs e) { ResultQueue.SetData(new ReceiveQueue.DataArgs(ReceiveQueue.DataKinds.ReceiveResult, e)); };
				AnyMessageSended += sended;
				AnyMessageReceived += received;
			}
			try
			{
				ClearData();
				OnExecute();
			}
			finally
			{
				if (sended != null)
				{
					AnyMessageSended -= sended;
					AnyMessageReceived -= received;
				}
				if (AnyEvent != null)
				{
					AnyEvent(this, EventArgs.Empty);
				}
				sessionEnd = true;
			}
		}

		/// <summary>
		/// セッションの送受信を行います。
		/// </summary>
		protected abstract void OnExecute();
	}
}
