namespace Landero.インタプリタ
{
	/// <summary>
	/// Error message of クリップボード when the clipboard cannot give what is asked. Its text is not
	/// in the repo: the entry is lost and yields its marker (LostString).
	/// </summary>
	internal static class 言語_エラーメッセージ
	{
		internal static string 当該能力なし { get { return Landero.WinControl.LostString.Of(nameof(言語_エラーメッセージ), nameof(当該能力なし)); } }
	}
}
