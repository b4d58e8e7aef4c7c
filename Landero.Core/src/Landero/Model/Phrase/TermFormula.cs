namespace Landero.Model.Phrase {
	/// <summary>
	/// 項式を表します。
	/// </summary>
	public class TermFormula : 演算式句 {

		/// <summary>
		/// Takes the operand and operator phrases that make up the term.
		/// </summary>
		internal TermFormula(IPhrase[] phrases) : base(phrases) { }

		/// <summary>
		/// フレーズの種類を表す値を返します。
		/// </summary>
		public override PhraseTypes PhraseType {
			get { return PhraseTypes.TermFormula; }
		}
	}
}
