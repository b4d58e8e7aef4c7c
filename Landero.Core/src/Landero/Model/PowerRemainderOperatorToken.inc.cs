/*
 * Abstract operator token whose character is looked up by index in one fixed string of full- and
 * half-width operator characters. The index must lie within that string.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	public abstract class PowerRemainderOperatorToken : 演算子字句
	{
		protected PowerRemainderOperatorToken(int index) : base(index)
		{
		}

		public override char this[int index]
		{
			get { return "＋+－-−–—＊*×／/÷￥\\＾^％%"[index]; }
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.PowerRemainderOperatorToken; }
		}
	}
}
