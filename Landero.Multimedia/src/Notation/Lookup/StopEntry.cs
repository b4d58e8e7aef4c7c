namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// An ideographic full stop: a separator.
	/// </summary>
	internal class StopEntry : CharTokenBase
	{
		internal StopEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.IdeographicStop[position];
		}
	}
}
