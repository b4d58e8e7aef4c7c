/*
 * Singleton parser that turns the context's cjp text into a ParseError token, so text that cannot
 * be parsed still produces a token.
 */
namespace Landero.Parser
{
	/// <summary>
	/// 解析中のテキストを解析エラーとして扱うパーサーです。
	/// </summary>
	internal class ErrorParser : IParser
	{

		protected ErrorParser()
		{
		}

		public Landero.Model.Phrase.Token Parse(ParseContext<IParser> e)
		{
			return new ParseError(e.cjp);
		}

		public static readonly ErrorParser Instance = new ErrorParser();

	}

}
