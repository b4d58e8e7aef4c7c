namespace Internals
{
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Sends MCI command strings through winmm. The error code of the last command is kept for
	/// GetLastError.
	/// </summary>
	internal static class MciCommand
	{
		[DllImport("winmm.dll", EntryPoint = "mciSendStringA", CharSet = CharSet.Ansi)]
		private static extern int mciSendString(string lpstrCommand, StringBuilder lpstrReturnString, int uReturnLength, System.IntPtr hwndCallback);

		[DllImport("winmm.dll", EntryPoint = "mciGetErrorStringA", CharSet = CharSet.Ansi)]
		private static extern bool mciGetErrorString(int mcierr, StringBuilder pszText, int cchText);

		private static int lastError;

		/// <summary>
		/// True when MCI accepted the command.
		/// </summary>
		internal static bool Send(string command)
		{
			Query(command);
			return lastError == 0;
		}

		/// <summary>
		/// The reply text of the command (empty when it has none or fails).
		/// </summary>
		internal static string Query(string command)
		{
			StringBuilder reply = new StringBuilder(256);
			lastError = mciSendString(command, reply, reply.Capacity, System.IntPtr.Zero);
			return reply.ToString();
		}

		/// <summary>
		/// The MCI text of the last command's error.
		/// </summary>
		internal static string GetLastError()
		{
			StringBuilder text = new StringBuilder(256);
			mciGetErrorString(lastError, text, text.Capacity);
			return text.ToString();
		}
	}
}
