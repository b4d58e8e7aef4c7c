/*
 * Hands sessions to the send thread in queue order and lets another thread block until all are
 * taken: CommandDequeue pulses waiters after each removal, and WaitEnd rechecks the count on every
 * wake.
 */
using System.Collections.Generic;
using System.Threading;

namespace Mail.Transport
{
	/// <summary>
	/// 送信スレッドへ渡すセッションのキューです。
	/// </summary>
	internal class SendQueue
	{
		private readonly Queue<ISessionEvents> queue = new Queue<ISessionEvents>();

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

		public void SendData(ISessionEvents command)
		{
			lock (queue)
			{
				queue.Enqueue(command);
			}
		}

		public ISessionEvents CommandDequeue()
		{
			lock (queue)
			{
				ISessionEvents command = queue.Dequeue();
				Monitor.PulseAll(queue);
				return command;
			}
		}

		/// <summary>
		/// Blocks until the send thread has taken every queued session.
		/// </summary>
		public void WaitEnd()
		{
			lock (queue)
			{
				while (queue.Count != 0)
				{
					// The 100 ms timeout makes the loop recheck Count even when no pulse arrives.
					Monitor.Wait(queue, 100);
				}
			}
		}
	}
}
