/*
 * Abstract operator token that replaces the inherited multiply/divide phrase type with its own
 * 乗算演算子字句 value.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 乗算の演算子を表します。
	/// </summary>
	public abstract class 乗算演算子字句 : 乗除演算子字句
	{
		internal 乗算演算子字句(int a) : base(a)
		{
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.乗算演算子字句; }
		}
	}
}
