/*
 * Finds a character's index in Symbols.Dashes and builds a DashEntry around it; the single
 * Instance, made by the private constructor, is the matcher.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class DashLookup : CharMatcher
	{
		private DashLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Dashes.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new DashEntry(index);
		}

		internal static readonly DashLookup Instance = new DashLookup();
	}
}
