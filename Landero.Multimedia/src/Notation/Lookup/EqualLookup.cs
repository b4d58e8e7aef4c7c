/*
 * Gives a character's index in Symbols.EqualSigns, or -1 when it is not there, and makes an
 * EqualEntry from a found index.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class EqualLookup : CharMatcher
	{
		private EqualLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.EqualSigns.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new EqualEntry(index);
		}

		internal static readonly EqualLookup Instance = new EqualLookup();
	}
}
