/*
 * Looks a character up in Symbols.Hashes and hands the found index to a new HashEntry; the private
 * constructor keeps Instance the only object.
 */
namespace Notation.Lookup
{
	using Internals;

	internal class HashLookup : CharMatcher
	{
		private HashLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return Symbols.Hashes.IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new HashEntry(index);
		}

		internal static readonly HashLookup Instance = new HashLookup();
	}
}
