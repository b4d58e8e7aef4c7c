/*
 * Collects the messages a session has sent or received, each tagged with its direction as a
 * QueueItem, in arrival order.
 */
using System.Collections.Generic;
using DRADETEC.Net;

namespace Mail.Transport
{
	/// <summary>
	/// セッションの中で送受信したメッセージを順に保持するキューです。
	/// </summary>
	internal class MessageQueue
	{
		private readonly Queue<QueueItem> items = new Queue<QueueItem>();

		public void Enqueue(QueueItem item)
		{
			// Locking the inner queue serializes Enqueue calls from different threads, since
			// Queue<T> itself is not thread-safe.
			lock (items)
			{
				items.Enqueue(item);
			}
		}

		/// <summary>
		/// キューの1項目です。
		/// </summary>
		public class QueueItem
		{
			/// <summary>メッセージの向き</summary>
			public enum QueueItemKind
			{
				/// <summary>サーバーへ送信したメッセージ</summary>
				ToMessage,
				/// <summary>サーバーから受信したメッセージ</summary>
				FromMessage,
			}

			public readonly QueueItemKind Kind;
			public readonly MessageArgs Message;

			public QueueItem(QueueItemKind kind, MessageArgs message)
			{
				Kind = kind;
				Message = message;
			}
		}
	}
}
