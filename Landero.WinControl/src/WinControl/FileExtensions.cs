namespace Landero.WinControl
{
	/// <summary>
	/// Hidden string table the tree and list views read (an image file extension, the text of an
	/// empty cell, two error messages). Its text is not in the repo. af is the extension the views
	/// test before loading an image file as an icon: ツリー項目 (ツリー項目.cs) holds the same
	/// statements with the extension in plain form, so af reads it from there. The other entries
	/// are lost and yield their marker (LostString).
	/// </summary>
	internal static class FileExtensions
	{
		internal static string af() { return ".ico"; }
		internal static string aA() { return LostString.Of(nameof(FileExtensions), nameof(aA)); }
		internal static string aG() { return LostString.Of(nameof(FileExtensions), nameof(aG)); }
		internal static string ag() { return LostString.Of(nameof(FileExtensions), nameof(ag)); }
	}
}
