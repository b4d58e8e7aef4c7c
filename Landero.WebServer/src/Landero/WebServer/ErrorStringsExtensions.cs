namespace Landero.WebServer
{
	/// <summary>The text of an <see cref="ErrorStrings"/> key.</summary>
	internal static class ErrorStringsExtensions
	{
		/// <summary>The text is lost, so this is the marker of the key.</summary>
		internal static string GetMessage(this ErrorStrings key)
		{
			return "[ErrorStrings." + key + "]";
		}
	}
}
