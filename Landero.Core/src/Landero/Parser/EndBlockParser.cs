/*
 * Singleton parser for the block-end words in BlockEndWords; Parse reads the int carried by the
 * context's cjn ValueHolder and wraps it in an ep token.
 */
namespace Landero.Parser
{
	/// <summary>
	/// ブロックの終わりを表す語を解析します。
	/// </summary>
	internal class EndBlockParser : KeywordParserBase
	{

		private EndBlockParser()
			: base(RepeatVerbSpelling.BlockEndWords)
		{
		}

		public override Landero.Model.Phrase.Token Parse(ParseContext<IParser> e)
		{
			ValueHolder<int> pa = e.cjn as ValueHolder<int>;
			int pb = pa.Value;

			return new ep(pb);
		}

		public static readonly EndBlockParser Instance = new EndBlockParser();

	}

}
