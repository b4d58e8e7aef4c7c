/*
 * Shared base for mail protocol sessions: it records every sent message in a MessageQueue log
 * before notifying an optional handler, and exposes read-only status flags. The IsEnd and
 * IsConnectSuccess backing fields are protected so subclasses can set them, and each subclass must
 * supply ClearData.
 */
using System;
using System.IO;
using DRADETEC.Net;

namespace Mail.Transport
{
	abstract partial class ISessionEvents
	{

		private MessageReceiveHandler AnyMessageReceived;
		private MessageSendHandler AnyMessageSended;
		private StatusHandler AnySendEvent;
		private EventHandler AnyEvent;
		private bool _SendAutoContent;
		private Stream stream;

		/// <summary>
		/// 処理を中止したか
		/// </summary>
		public bool IsAbort { get; private set; }
		/// <summary>
		/// 処理を途中で終了したか
		/// </summary>
		public bool IsEnd
		{
			get
			{
				return _IsEnd;
			}
		}

		/// <summary>
		/// 処理に成功し、結果が返ってきたかどうかを取得する。
		/// </summary>
		public bool IsSuccess
		{
			get
			{
				return _IsSuccess;
			}
		}

		/// <summary>
		/// 接続に成功し、処理結果が返ってきたかどうかを取得する。
		/// </summary>
		public bool IsConnectSuccess
		{
			get
			{
				return _IsConnectSuccess;
			}
		}

		/// <summary>
		/// 内部で使用するログを取得する。
		/// </summary>
		public readonly MessageQueue Log;

		/// <summary>
		/// 例外が発生した時、その詳細
		/// </summary>
		public Exception Exception;

		private int NowLog;

		public ISessionEvents(bool LogMode, bool SendAutoContent)
		{
			IsAbort = LogMode;
			AutoContent = SendAutoContent;
			// Log is created in the constructor, so SendMessage can enqueue to it from any
			// subclass without a null check.
			Log = new MessageQueue();
		}

		public class SessionEventArgs
		{
			public bool Result;
			public SessionEventArgs()
			{
				Result = false;
			}
		}

		public delegate void StatusHandler(object sender, SessionEventArgs e);

		protected void SendMessage(MessageArgs e)
		{
			// The message is queued as ToMessage before the handler runs, so it is logged even
			// when no handler is attached; the handler is called synchronously on the caller's
			// thread.
			Log.Enqueue(new MessageQueue.QueueItem(MessageQueue.QueueItem.QueueItemKind.ToMessage, e));
			if (AnyMessageSended != null)
			{
				AnyMessageSended(this, e);
			}
		}

		protected abstract void ClearData();

		protected bool _IsEnd;
		private bool _IsSuccess;
		protected bool _IsConnectSuccess;
	}
}
