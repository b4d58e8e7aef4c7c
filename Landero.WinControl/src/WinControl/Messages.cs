namespace Landero.WinControl
{
	/// <summary>
	/// Messages of the tab page and the simple menu and tool bar (part not found, not in a tab
	/// frame, no name, the image name). Their text is not in the repo: each entry is lost and
	/// yields its marker (LostString).
	/// </summary>
	internal static class Messages
	{
		internal static string NamedComponentNotFound() { return LostString.Of(nameof(Messages), nameof(NamedComponentNotFound)); }
		internal static string ComponentNotFound() { return LostString.Of(nameof(Messages), nameof(ComponentNotFound)); }
		internal static string NotInTabControl() { return LostString.Of(nameof(Messages), nameof(NotInTabControl)); }
		internal static string NoName { get { return LostString.Of(nameof(Messages), nameof(NoName)); } }
		internal static string ImageName { get { return LostString.Of(nameof(Messages), nameof(ImageName)); } }
	}
}
