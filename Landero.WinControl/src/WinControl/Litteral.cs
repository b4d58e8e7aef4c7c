namespace Landero.WinControl
{
	/// <summary>
	/// Message of 通知アイコン shown when it has no icon. Its text is not in the repo: the entry is
	/// lost and yields its marker (LostString).
	/// </summary>
	internal static class Litteral
	{
		internal static string コンピュータはウインドウのアイコンがnothingだと出来ません { get { return LostString.Of(nameof(Litteral), nameof(コンピュータはウインドウのアイコンがnothingだと出来ません)); } }
	}
}
