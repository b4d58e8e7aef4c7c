namespace Landero.WinControl
{
	/// <summary>
	/// Error messages of the panels for a part they do not hold (by name, by object). Their text is
	/// not in the repo: each entry is lost and yields its marker (LostString).
	/// </summary>
	internal static class エラー文
	{
		internal static string 部品が含まれていないエラー_名前_が() { return LostString.Of(nameof(エラー文), nameof(部品が含まれていないエラー_名前_が)); }
		internal static string 部品が含まれていないエラー_オブジェクト_が() { return LostString.Of(nameof(エラー文), nameof(部品が含まれていないエラー_オブジェクト_が)); }
	}
}
