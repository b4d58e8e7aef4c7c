namespace DRADETEC.Reader.Header
{
	/// <summary>
	/// ヘッダーの読み取りに使う補助処理
	/// </summary>
	internal static class MailHelpers
	{
		/// <summary>
		/// Splits "Name: value" at the first separator into the trimmed name and the value
		/// without its leading blanks; a line without the separator is all name.
		/// </summary>
		internal static void SplitHeader(ref string header, char separator, out string name, out string value)
		{
			int index = header.IndexOf(separator);
			if (index < 0)
			{
				name = header.Trim();
				value = string.Empty;
				return;
			}
			name = header.Substring(0, index).Trim();
			value = header.Substring(index + 1).TrimStart(' ', '\t');
		}
	}
}
