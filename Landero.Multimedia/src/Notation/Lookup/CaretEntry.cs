namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A tie, like the tilde.
	/// </summary>
	internal class CaretEntry : CharTokenBase
	{
		internal CaretEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Carets[position];
		}
	}
}
