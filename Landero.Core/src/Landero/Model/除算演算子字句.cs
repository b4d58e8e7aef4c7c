/*
 * Abstract operator token that replaces the inherited multiply/divide phrase type with its own
 * 除算演算子字句 value, for division.
 */
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 除算の演算子を表します。
	/// </summary>
	public abstract class 除算演算子字句 : 乗除演算子字句
	{
		internal 除算演算子字句(int a) : base(a)
		{
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.除算演算子字句; }
		}
	}
}
