using System;
using System.Text;

namespace DRADETEC.Reader.Header
{
	/// <summary>
	/// MIME の encoded-word (=?charset?B?...?=) の文字列化
	/// </summary>
	internal static class EncodedWordDecoder
	{
		/// <summary>
		/// Decodes the bytes of an encoded word with its charset; an unknown charset gives the
		/// encoded word as it stood.
		/// </summary>
		internal static string GetText(string charset, byte[] data, string encodedWord)
		{
			try
			{
				return Encoding.GetEncoding(charset).GetString(data);
			}
			catch (ArgumentException)
			{
				return encodedWord;
			}
		}
	}
}
