namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// Starts a control message: kind, value1, value2, separated by commas.
	/// </summary>
	internal class BangEntry : CharTokenBase
	{
		internal BangEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Bangs[position];
		}
	}
}
