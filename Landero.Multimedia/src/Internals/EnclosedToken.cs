namespace Internals
{
	/// <summary>
	/// A span from an opening pair to its closing pair, both included; the parser skips it.
	/// </summary>
	internal class EnclosedToken : Token
	{
		private readonly string text;

		internal EnclosedToken(string text)
		{
			this.text = text;
		}

		public override string Text()
		{
			return text;
		}
	}
}
