/*
 * Return statement. It wraps its sentence through SpecialSentence and keeps the returned phrase as
 * a separate field, fixed at construction.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model.Statement
{
	/// <summary>
	/// Return文を表します
	/// </summary>
	public class ReturnStatement : SpecialSentence
	{
		#region フィールド (1)

		public readonly IPhrase ReturnPhrase;

		#endregion フィールド

		/// <param name="sentence">Return文を含む文</param>
		/// <param name="returnPhrase">Returnフレーズ</param>
		public ReturnStatement( Sentence sentence, IPhrase returnPhrase )
			: base( sentence )
		{
			ReturnPhrase = returnPhrase;
		}


		#region IStatement メンバ
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ReturnStatement; }
		}

		#endregion
	}
}
