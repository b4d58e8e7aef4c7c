/*
 * A verb token that passes its text, verb word and optional CodeRange unchanged to the base. It
 * differs only by appending a " (連用形)" marker to the base display text.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 動詞の連用形の文字列を表します。
	/// </summary>
	public class 動詞連用形字句 : 動詞字句
	{
		public 動詞連用形字句(string value, 動詞語 verb) : base(value, verb)
		{
			return;
		}

		internal 動詞連用形字句(string value, 動詞語 verb, CodeRange range) : base(value, verb, range)
		{
			return;
		}

		/// <summary>
		/// 表示用の文字列を取得します。
		/// </summary>
		public override string DisplayText
		{
			get { return base.DisplayText + " (連用形)"; }
		}
	}
}
