namespace Landero.WinControl
{
	/// <summary>
	/// Hidden string table the tree and list views read (an image file extension, the text of an
	/// empty cell, two error messages). Its text is not in the repo: each entry is lost and yields
	/// its marker (LostString).
	/// </summary>
	internal static class FileExtensions
	{
		internal static string af() { return LostString.Of(nameof(FileExtensions), nameof(af)); }
		internal static string aA() { return LostString.Of(nameof(FileExtensions), nameof(aA)); }
		internal static string aG() { return LostString.Of(nameof(FileExtensions), nameof(aG)); }
		internal static string ag() { return LostString.Of(nameof(FileExtensions), nameof(ag)); }
	}
}
