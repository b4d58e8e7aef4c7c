/*
 * Concrete token using the PowerRemainderOperatorToken character table, distinguished only by
 * reporting the 剰演算子字句 phrase type.
 */
using Landero.Model.Phrase;

namespace Landero.Model
{
	/// <summary>
	/// 剰算(べき乗)の演算子を表します。
	/// </summary>
	public class 剰演算子字句 : PowerRemainderOperatorToken
	{
		internal 剰演算子字句(int a) : base(a)
		{
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.剰演算子字句; }
		}
	}
}
