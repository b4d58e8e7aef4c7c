namespace Landero.Resource
{
	/// <summary>
	/// The message table 辞書 reads its error texts from. The table is not in this project, so its
	/// text is lost: every entry yields the marker of its name, made in one place.
	/// </summary>
	internal static class PMessage
	{
		private static string Lost(string entry)
		{
			return "\u3014PMessage." + entry + "\u3015";
		}

		internal static string IndexError { get { return Lost("IndexError"); } }
		internal static string NotNil { get { return Lost("NotNil"); } }
		internal static string ExpectedKey { get { return Lost("ExpectedKey"); } }
	}
}
