namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A colon; it has no meaning in a score, so the parser reports it.
	/// </summary>
	internal class ColonEntry : CharTokenBase
	{
		internal ColonEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Colons[position];
		}
	}
}
