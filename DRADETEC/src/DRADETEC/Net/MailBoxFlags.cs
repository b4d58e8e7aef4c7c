using System;

namespace DRADETEC.Net
{
	/// <summary>
	/// LIST 応答でメールボックスに付くフラグを表します。
	/// </summary>
	[Flags]
	public enum MailBoxFlags
	{
		/// <summary>フラグなし</summary>
		none = 0,
		/// <summary>\Noinferiors</summary>
		Noinferiors = 1,
		/// <summary>\Noselect</summary>
		Noselect = 2,
		/// <summary>\Marked</summary>
		Marked = 4,
		/// <summary>\Unmarked</summary>
		Unmarked = 8,
		/// <summary>\HasChildren</summary>
		HasChildren = 16,
		/// <summary>\HasNoChildren</summary>
		HasNoChildren = 32,
	}
}
