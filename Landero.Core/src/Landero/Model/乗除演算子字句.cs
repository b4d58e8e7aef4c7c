/*
 * Abstract base for the multiply, divide and remainder tokens. It adds IMultiDivideOperator and
 * its own phrase type to the operator token.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 乗除を表す演算子を表します。
	/// </summary>
	public abstract class 乗除演算子字句 : 演算子字句, IMultiDivideOperator
	{
		protected 乗除演算子字句(int index) : base(index)
		{
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.乗除演算子字句; }
		}
	}
}
