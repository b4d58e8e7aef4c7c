/*
 * Matches a character by its index in Symbols.Dots and builds a DotEntry holding that index;
 * Instance is the only object.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class DotLookup : CharMatcher
	{
		private DotLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Dots.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new DotEntry(index);
		}

		internal static readonly DotLookup Instance = new DotLookup();
	}
}
