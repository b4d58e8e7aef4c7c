namespace Notation.Lookup
{
	using System.Runtime.CompilerServices;
	using Internals;

	/// <summary>
	/// Token for an opening or closing bracket. The bracket tables hold two characters per tier
	/// (see BracketTypeConverter), so the tier is the index halved.
	/// </summary>
	internal abstract class BracketEntry : CharTokenBase
	{
		protected BracketEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public abstract bool IsOpening();

		internal Tier Kind()
		{
			return (Tier)(index / 2);
		}
	}
}
