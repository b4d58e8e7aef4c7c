namespace Notation.Lookup
{
	using System;
	using Internals;

	/// <summary>
	/// Resolver over a list of names: the longest name of the list that stands at the position is
	/// read, and the subclass turns it into its token.
	/// </summary>
	internal abstract class NameListLookup : IResolver
	{
		private readonly string[] names;

		protected NameListLookup(string[] names)
		{
			this.names = names;
		}

		public abstract Token CreateToken(string name);

		public bool TryResolve(string text, int position, out int length)
		{
			length = 0;
			foreach (string name in names)
			{
				if (name.Length > length && position + name.Length <= text.Length
					&& string.CompareOrdinal(text, position, name, 0, name.Length) == 0)
				{
					length = name.Length;
				}
			}
			return length != 0;
		}

		public Token Resolve(string text, ref int position, ref int line)
		{
			int length;
			if (!TryResolve(text, position, out length))
			{
				return null;
			}
			Token token = CreateToken(text.Substring(position, length));
			position += length;
			return token;
		}
	}
}
