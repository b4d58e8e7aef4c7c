namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// Starts an instrument (program) change: the number after it, counted from 1.
	/// </summary>
	internal class AtEntry : CharTokenBase
	{
		internal AtEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Ats[position];
		}
	}
}
