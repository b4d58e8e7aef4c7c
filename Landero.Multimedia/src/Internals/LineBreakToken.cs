namespace Internals
{
	/// <summary>
	/// One line break: "\r\n", "\r" or "\n". The tokenizer moves to the next line after it.
	/// </summary>
	internal class LineBreakToken : Token
	{
		private readonly string text;

		private LineBreakToken(string text)
		{
			this.text = text;
		}

		internal static LineBreakToken Create(string text)
		{
			return new LineBreakToken(text);
		}

		public override string Text()
		{
			return text;
		}
	}
}
