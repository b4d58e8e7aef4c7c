/*
 * Symbol token that stores an index into a symbol set its subclass exposes through the indexer;
 * Text is the character at that index.
 */
namespace Landero.Model
{
	/// <summary>
	///		一文字の記号からなる字句を表します。
	/// </summary>
	public abstract class 一文字記号字句 : Token, ISymbolToken, IToken, Landero.Model.IPhrase, IStatement, ICodeElement
	{
		/// <summary>
		///		記号の一覧の中のインデックス。
		/// </summary>
		protected readonly int index;

		/// <summary>
		///		指定したインデックスの記号を取得します。
		/// </summary>
		public abstract char this[int index] { get; }

		protected 一文字記号字句(int index)
		{
			this.index = index;
		}

		public override string Text => this[index].ToString();

		public override PhraseTypes PhraseType => PhraseTypes.一文字記号字句;
	}
}
