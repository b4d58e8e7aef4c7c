/*
 * Matcher whose only object is Instance: a character's index in Symbols.Naturals, found by
 * IndexOfChar, becomes a NaturalEntry through CreateToken.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class NaturalLookup : CharMatcher
	{
		private NaturalLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Naturals.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new NaturalEntry(index);
		}

		internal static readonly NaturalLookup Instance = new NaturalLookup();
	}
}
