namespace Landero.Resource
{
	/// <summary>
	/// The message table 辞書 reads its error texts from. The table is not in this project, so its
	/// text is lost: every entry yields the marker of its name, made in Resources.StringTable.Marker.
	/// </summary>
	internal static class PMessage
	{
		private static string Lost(string entry)
		{
			return global::Resources.StringTable.Marker("PMessage." + entry);
		}

		internal static string IndexError { get { return Lost("IndexError"); } }
		internal static string NotNil { get { return Lost("NotNil"); } }
		internal static string ExpectedKey { get { return Lost("ExpectedKey"); } }
	}
}
