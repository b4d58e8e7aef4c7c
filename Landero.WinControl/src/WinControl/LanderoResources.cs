namespace Landero.WinControl
{
	/// <summary>
	/// Resource strings of 書式付きテキスト (its context menu's texts, the text that replaces a
	/// deleted selection, the RTF file extension). The resources are not in the repo: each entry
	/// is lost and yields its marker (LostString).
	/// </summary>
	internal static class LanderoResources
	{
		internal static string ContextMenu { get { return LostString.Of(nameof(LanderoResources), nameof(ContextMenu)); } }
		internal static string Undo { get { return LostString.Of(nameof(LanderoResources), nameof(Undo)); } }
		internal static string Redo { get { return LostString.Of(nameof(LanderoResources), nameof(Redo)); } }
		internal static string Cut { get { return LostString.Of(nameof(LanderoResources), nameof(Cut)); } }
		internal static string Copy { get { return LostString.Of(nameof(LanderoResources), nameof(Copy)); } }
		internal static string Paste { get { return LostString.Of(nameof(LanderoResources), nameof(Paste)); } }
		internal static string Delete { get { return LostString.Of(nameof(LanderoResources), nameof(Delete)); } }
		internal static string SelectAll { get { return LostString.Of(nameof(LanderoResources), nameof(SelectAll)); } }
		internal static string SpaceString { get { return LostString.Of(nameof(LanderoResources), nameof(SpaceString)); } }
		internal static string RTFext { get { return LostString.Of(nameof(LanderoResources), nameof(RTFext)); } }
	}
}
