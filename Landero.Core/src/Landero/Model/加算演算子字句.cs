/*
 * Abstract operator token that replaces the inherited add/subtract phrase type with its own
 * 加算演算子字句 value.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 加算の演算子を表します。
	/// </summary>
	public abstract class 加算演算子字句 : 加減演算子字句
	{
		internal 加算演算子字句(int a) : base(a)
		{
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.加算演算子字句; }
		}
	}
}
