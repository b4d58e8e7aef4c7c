namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A prolongation mark: the previous note, rest or chord is held one default length more.
	/// </summary>
	internal class DashEntry : CharTokenBase
	{
		internal DashEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Dashes[position];
		}
	}
}
