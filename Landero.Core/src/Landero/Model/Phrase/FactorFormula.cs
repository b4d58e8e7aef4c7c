namespace Landero.Model.Phrase {
	/// <summary>
	/// 因式を表します。
	/// </summary>
	public class FactorFormula : 演算式句 {

		/// <summary>
		/// FactorFormula クラスのインスタンスを初期設定で作成します。 
		/// </summary>
		/// <param name="phrases"></param>
		internal FactorFormula(IPhrase[] phrases) : base(phrases) { }

		/// <summary>
		/// フレーズの種類を表す値を返します。
		/// </summary>
		public override PhraseTypes PhraseType {
			// Marks this phrase as a factor for code that switches on phrase type.
			get { return PhraseTypes.FactorFormula; }
		}
	}
}
