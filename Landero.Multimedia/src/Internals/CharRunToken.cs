namespace Internals
{
	/// <summary>
	/// A run of characters from the run table of StringTable.GetString164, read before any resolver is tried.
	/// </summary>
	internal class CharRunToken : Token
	{
		private readonly char[] chars;

		internal CharRunToken(char[] chars)
		{
			this.chars = chars;
		}

		public override string Text()
		{
			return new string(chars);
		}
	}
}
