namespace Internals
{
	/// <summary>
	/// A prefix and the rest of its line, kept apart; the parser skips it.
	/// </summary>
	internal class PrefixedToken : Token
	{
		private readonly string prefix;
		private readonly string text;

		internal PrefixedToken(string prefix, string text)
		{
			this.prefix = prefix;
			this.text = text;
		}

		public override string Text()
		{
			return prefix + text;
		}
	}
}
