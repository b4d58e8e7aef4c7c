namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// Token for one character of a table; the index is the character's position in that table,
	/// and it is what the parser reads (which command, which digit).
	/// </summary>
	internal abstract class CharTokenBase : Token
	{
		protected readonly int index;

		protected CharTokenBase(int index)
		{
			this.index = index;
		}

		[SpecialName]
		public abstract char CharAt(int position);

		[SpecialName]
		public override string Text()
		{
			return CharAt(index).ToString();
		}

		internal int Index()
		{
			return index;
		}
	}
}
