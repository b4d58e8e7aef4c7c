/*
 * Matches a character by its index in Symbols.Digits; the raw index, not the digit value, is kept
 * in the DigitEntry, so index 13 stands for 3.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class DigitLookup : CharMatcher
	{
		private DigitLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Digits.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new DigitEntry(index);
		}

		internal static readonly DigitLookup Instance = new DigitLookup();
	}
}
