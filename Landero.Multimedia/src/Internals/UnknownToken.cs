namespace Internals
{
	/// <summary>
	/// Characters that no resolver accepts, gathered into one token; the parser reports it.
	/// </summary>
	internal class UnknownToken : Token
	{
		private readonly char[] chars;

		internal UnknownToken(char[] chars)
		{
			this.chars = chars;
		}

		public override string Text()
		{
			return new string(chars);
		}
	}
}
