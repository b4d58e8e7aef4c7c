/*
 * Concrete operator token that keeps the inherited character lookup but reports
 * RemainderOperatorToken as its phrase type instead of the parent's.
 */
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 除余算の演算子を表します。
	/// </summary>
	public class RemainderOperatorToken : PowerRemainderOperatorToken
	{
		internal RemainderOperatorToken(int a) : base(a)
		{
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.RemainderOperatorToken; }
		}
	}
}
