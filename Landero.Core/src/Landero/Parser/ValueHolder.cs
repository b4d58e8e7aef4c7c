/*
 * Wraps another parser and carries a value of type T0 alongside it. Parsing is handed to the
 * wrapped parser unchanged, while code such as EndBlockParser reads Value back from the context.
 */
namespace Landero.Parser
{
	/// <summary>
	/// 解析処理に付加する値を保持し、解析を別のパーサーに委ねます。
	/// </summary>
	internal class ValueHolder<T0> : IParser
	{

		private IParser parser;

		private T0 value;

		internal T0 Value {
			get { return this.value; }
		}

		internal ValueHolder(IParser e, T0 m)
		{
			this.value = m;
			this.parser = e;
		}

		Landero.Model.Phrase.Token IParser.Parse(ParseContext<IParser> e)
		{
			return this.parser.Parse(e);
		}

	}

}
