namespace Landero.WinControl
{
	/// <summary>
	/// Makes the marker that stands for an entry of a string table whose text is not in the repo
	/// (ba.bl, FileExtensions, LanderoResources, Messages, ErrorMessages, エラー文, Litteral,
	/// 言語_エラーメッセージ): "[table.entry]", so a lost text shows where it is used.
	/// </summary>
	internal static class LostString
	{
		internal static string Of(string table, string entry)
		{
			return "[" + table + "." + entry + "]";
		}
	}
}
