namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A bar line: a separator.
	/// </summary>
	internal class BarEntry : CharTokenBase
	{
		internal BarEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Bars[position];
		}
	}
}
