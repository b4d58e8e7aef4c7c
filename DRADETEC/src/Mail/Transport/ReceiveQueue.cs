/*
 * Passes send and receive results as DataArgs from the threads that produce them to a consumer,
 * first in first out, locking the inner queue in every member.
 */
using System.Collections.Generic;

namespace Mail.Transport
{
	/// <summary>
	/// 送受信したメッセージを、イベントを送出するスレッドへ渡すキューです。
	/// </summary>
	internal class ReceiveQueue
	{
		private readonly Queue<DataArgs> queue = new Queue<DataArgs>();

		public enum DataKinds
		{
			SendResult,
			ReceiveResult,
		}

		public class DataArgs
		{
			public readonly DataKinds DataKind;
			public readonly object Data;

			public DataArgs(DataKinds DataKind, object Data)
			{
				this.DataKind = DataKind;
				this.Data = Data;
			}
		}

		public int Count
		{
			get
			{
				lock (queue)
				{
					return queue.Count;
				}
			}
		}

		public void SetData(DataArgs data)
		{
			lock (queue)
			{
				queue.Enqueue(data);
			}
		}

		public DataArgs GetData()
		{
			lock (queue)
			{
				// Dequeue throws InvalidOperationException on an empty queue, so call this only
				// when Count is above zero.
				return queue.Dequeue();
			}
		}
	}
}
