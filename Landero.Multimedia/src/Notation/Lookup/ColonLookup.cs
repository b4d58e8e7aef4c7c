/*
 * Looks a character up in Symbols.Colons; a found index becomes a ColonEntry, and the private
 * constructor allows only the one Instance.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class ColonLookup : CharMatcher
	{
		private ColonLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Colons.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new ColonEntry(index);
		}

		internal static readonly ColonLookup Instance = new ColonLookup();
	}
}
