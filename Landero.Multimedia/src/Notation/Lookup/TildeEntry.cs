namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A tie: the length after it is added to the previous note, rest or chord.
	/// </summary>
	internal class TildeEntry : CharTokenBase
	{
		internal TildeEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Tildes[position];
		}
	}
}
