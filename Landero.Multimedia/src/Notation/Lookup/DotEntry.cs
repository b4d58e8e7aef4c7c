namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A dot after a length: each dot adds half of what the previous part added.
	/// </summary>
	internal class DotEntry : CharTokenBase
	{
		internal DotEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Dots[position];
		}
	}
}
