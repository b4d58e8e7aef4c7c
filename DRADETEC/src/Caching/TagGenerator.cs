/*
 * Issues tags as a hex counter padded to four digits, e.g. "0001 ".
 */
using System.Threading;
namespace Caching {
	internal class TagGenerator {
		private int counter;
		public string NextTag() {
			Interlocked.Increment(ref this.counter);
			return this.counter.ToString("x2").PadLeft(4, '0') + " ";
		}
	}
}
