namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// A comma: a separator, also between the values of a control message.
	/// </summary>
	internal class CommaEntry : CharTokenBase
	{
		internal CommaEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return Symbols.Commas[position];
		}
	}
}
