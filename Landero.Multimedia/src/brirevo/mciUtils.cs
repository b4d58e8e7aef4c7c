namespace brirevo
{
	using Internals;

	/// <summary>
	/// MCI helpers for a device opened under an alias (Landero.Multimedia.Player). The command
	/// formats take the alias as {0}.
	/// </summary>
	internal class mciUtils
	{
		internal static void open(string fileName, string alias)
		{
			MciCommand.Send("open \"" + fileName + "\" alias " + alias);
		}

		internal static void close(string alias)
		{
			MciCommand.Send("close " + alias);
		}

		internal static void play(string alias)
		{
			MciCommand.Send("play " + alias);
		}

		/// <summary>
		/// Plays from a position in the device's current time format.
		/// </summary>
		internal static void play(string alias, int from)
		{
			MciCommand.Send("play " + alias + " from " + from);
		}

		internal static void stop(string alias)
		{
			MciCommand.Send("stop " + alias);
		}

		internal static void pause(string alias)
		{
			MciCommand.Send("pause " + alias);
		}

		internal static void resume(string alias)
		{
			MciCommand.Send("resume " + alias);
		}

		internal static bool sendCommand(string format, string alias)
		{
			return MciCommand.Send(string.Format(format, alias));
		}

		internal static string sendString(string format, string alias)
		{
			return MciCommand.Query(string.Format(format, alias));
		}

		/// <summary>
		/// The reply as a number; a reply that is not one (no device, an error) gives 0.
		/// </summary>
		internal static int sendInteger(string format, string alias)
		{
			int value;
			int.TryParse(sendString(format, alias), out value);
			return value;
		}

		/// <summary>
		/// Milliseconds as minutes and seconds, "mm:ss" (minutes past 99 grow wider).
		/// </summary>
		internal static string milliText(int milliseconds)
		{
			return string.Format("{0:00}:{1:00}", milliseconds / 60000, milliseconds / 1000 % 60);
		}
	}
}
