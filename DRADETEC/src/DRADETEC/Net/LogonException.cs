using System;

namespace DRADETEC.Net
{
	/// <summary>
	/// ログオン時の異常の時に発生する例外クラスです
	/// </summary>
	public class LogonException : Exception
	{
		/// <summary>
		/// Only code in this assembly can create it.
		/// </summary>
		internal LogonException()
			: base()
		{
		}
	}
}
