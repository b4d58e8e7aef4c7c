/*
 * Shared matcher over Symbols.Ats: IndexOfChar finds a character's table index, and CreateToken
 * wraps that index in an AtEntry.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class AtLookup : CharMatcher
	{
		private AtLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Ats.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new AtEntry(index);
		}

		internal static readonly AtLookup Instance = new AtLookup();
	}
}
