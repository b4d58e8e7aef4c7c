namespace Landero.WinControl
{
	/// <summary>
	/// Texts the tool panel and the web browser elements use (messages, HTML attribute, tag and
	/// method names), looked up by the text itself through Culture. The repo holds no other
	/// language's texts, so each text stands for itself.
	/// </summary>
	internal static class Host
	{
		internal static readonly TextTable Culture = new TextTable();

		internal sealed class TextTable
		{
			internal string this[string text]
			{
				get { return text; }
			}
		}
	}
}
