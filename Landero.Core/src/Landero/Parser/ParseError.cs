/*
 * Token for text that could not be parsed, with an optional code position; everything else comes
 * from ParseErrorBase.
 */
namespace Landero.Parser
{
	/// <summary>
	/// 解析できなかったテキストを表すトークンです。
	/// </summary>
	internal class ParseError : ParseErrorBase
	{

		internal ParseError(string text)
			: base(text)
		{
		}

		internal ParseError(string text, Landero.Model.CodePosition position)
			: base(text, position)
		{
		}

	}

}
