/*
 * Matches a character against Symbols.Commas by index and makes a CommaEntry from it; the private
 * constructor leaves Instance as the only object.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class CommaLookup : CharMatcher
	{
		private CommaLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Commas.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new CommaEntry(index);
		}

		internal static readonly CommaLookup Instance = new CommaLookup();
	}
}
