/*
 * Maps a character to its index in Symbols.Bangs, and that index to a BangEntry; Instance is the
 * only object.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class BangLookup : CharMatcher
	{
		private BangLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Bangs.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new BangEntry(index);
		}

		internal static readonly BangLookup Instance = new BangLookup();
	}
}
