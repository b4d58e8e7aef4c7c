namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// One digit, ASCII or full-width; the parser builds numbers from runs of them.
	/// </summary>
	internal class DigitEntry : CharTokenBase
	{
		internal DigitEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Digits[position];
		}

		/// <summary>
		/// The table lists 0-9 twice (ASCII, then full-width), so the value is the index modulo 10.
		/// </summary>
		internal int Value()
		{
			return index % 10;
		}
	}
}
