namespace Landero.WinControl
{
	/// <summary>
	/// Error message of スライダ for a value out of range. Its text is not in the repo: the entry is
	/// lost and yields its marker (LostString).
	/// </summary>
	internal static class ErrorMessages
	{
		internal static string OutOfRange() { return LostString.Of(nameof(ErrorMessages), nameof(OutOfRange)); }
	}
}
