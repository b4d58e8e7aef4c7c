using System;

namespace DRADETEC.Net
{
	/// <summary>
	/// IMAPのシステムフラグを表します。
	/// </summary>
	[Flags]
	public enum MailFlags
	{
		/// <summary>フラグなし</summary>
		none = 0,
		/// <summary>\Seen</summary>
		Seen = 1,
		/// <summary>\Answered</summary>
		Answered = 2,
		/// <summary>\Flagged</summary>
		Flagged = 4,
		/// <summary>\Deleted</summary>
		Deleted = 8,
		/// <summary>\Draft</summary>
		Draft = 16,
		/// <summary>\Recent</summary>
		Recent = 32,
	}
}
