/*
 * Maps a character to its index in Symbols.Carets and that index to a CaretEntry, whose Text later
 * reads the same table slot back.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class CaretLookup : CharMatcher
	{
		private CaretLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Carets.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new CaretEntry(index);
		}

		internal static readonly CaretLookup Instance = new CaretLookup();
	}
}
