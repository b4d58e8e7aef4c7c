namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A natural sign after a note name.
	/// </summary>
	internal class NaturalEntry : CharTokenBase
	{
		internal NaturalEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Naturals[position];
		}
	}
}
