/*
 * Finds a character's index in Symbols.Bars and turns it into a BarEntry; the private constructor
 * leaves Instance as the sole object.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class BarLookup : CharMatcher
	{
		private BarLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Bars.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new BarEntry(index);
		}

		internal static readonly BarLookup Instance = new BarLookup();
	}
}
