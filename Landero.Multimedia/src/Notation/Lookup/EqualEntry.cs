namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// An equal sign; it has no meaning in a score, so the parser reports it.
	/// </summary>
	internal class EqualEntry : CharTokenBase
	{
		internal EqualEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.EqualSigns[position];
		}
	}
}
