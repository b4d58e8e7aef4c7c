/*
 * Single Instance matcher: IndexOfChar looks the character up in Symbols.Flats, and CreateToken
 * turns the found index into a FlatEntry.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class FlatLookup : CharMatcher
	{
		private FlatLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Flats.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new FlatEntry(index);
		}

		internal static readonly FlatLookup Instance = new FlatLookup();
	}
}
