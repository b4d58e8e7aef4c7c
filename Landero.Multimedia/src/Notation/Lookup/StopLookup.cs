/*
 * Matches by index in Symbols.IdeographicStop, not by one fixed character, and wraps that index in
 * a StopEntry; Instance is the single object.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class StopLookup : CharMatcher
	{
		private StopLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.IdeographicStop.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new StopEntry(index);
		}

		internal static readonly StopLookup Instance = new StopLookup();
	}
}
