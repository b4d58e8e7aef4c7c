namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A sharp sign after a note name.
	/// </summary>
	internal class HashEntry : CharTokenBase
	{
		internal HashEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Hashes[position];
		}
	}
}
