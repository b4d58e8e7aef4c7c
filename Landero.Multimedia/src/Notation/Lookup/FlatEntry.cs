namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A flat sign after a note name.
	/// </summary>
	internal class FlatEntry : CharTokenBase
	{
		internal FlatEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Flats[position];
		}
	}
}
