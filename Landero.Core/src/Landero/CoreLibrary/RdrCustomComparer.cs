using System.Collections.Generic;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// Orders elements by a procedure of the script: it gets the two elements and answers a number,
	/// negative when the first comes before the second, zero when they are equal.
	/// </summary>
	internal class RdrCustomComparer<T> : IComparer<T>
	{
		private readonly PDelegate comparison;
		private readonly IScope scope;

		internal RdrCustomComparer(PDelegate comparison, IScope scope)
		{
			this.comparison = comparison;
			this.scope = scope;
		}

		public int Compare(T x, T y)
		{
			return System.Math.Sign(comparison.pDelegate.Invoke<double>(scope, x, y));
		}
	}
}
