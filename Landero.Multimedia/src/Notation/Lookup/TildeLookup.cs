/*
 * Looks a character up in Symbols.Tildes and wraps the found index in a TildeEntry, whose text is
 * then read back from that table.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class TildeLookup : CharMatcher
	{
		private TildeLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Tildes.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new TildeEntry(index);
		}

		internal static readonly TildeLookup Instance = new TildeLookup();
	}
}
