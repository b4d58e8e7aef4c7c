namespace Landero.WebServer
{
	/// <summary>
	/// The web server's error messages, named by key. Their text is not in the sources: each key
	/// yields the visible marker of its name, made in ErrorStringsExtensions.GetMessage alone.
	/// </summary>
	internal enum ErrorStrings
	{
		/// <summary>A session value that can be neither kept as is nor serialized.</summary>
		SessionValueNotSerializable,
	}
}
