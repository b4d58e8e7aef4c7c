namespace Internals
{
	/// <summary>
	/// A run of whitespace; the parser skips it.
	/// </summary>
	internal class WhitespaceToken : Token
	{
		private readonly string text;

		internal WhitespaceToken(string text)
		{
			this.text = text;
		}

		public override string Text()
		{
			return text;
		}
	}
}
