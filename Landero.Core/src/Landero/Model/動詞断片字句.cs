using Landero.TypeModel;

namespace Landero.Model {
	/// <summary>
	/// 表示用動詞がコロン文字 (:) で始まる動詞字句を表します。
	/// </summary>
	public class 動詞断片字句 : 動詞字句 {

		public 動詞断片字句(string value, 動詞語 verb)
			: base(value, verb) { }

		/// <summary>
		/// 表示用文字列を返します。
		/// </summary>
		public override string DisplayText {
			// Adds a marker so fragment verbs can be told apart in display text.
			get { return base.DisplayText + " (動詞断片)"; }
		}
	}
}
