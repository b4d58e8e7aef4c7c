/*
 * A round-bracket expression phrase that passes its opening phrase, inner phrases and closing
 * phrase to BracketedPhrase and reports PhraseTypes.CircleBracketed.
 */
#pragma warning disable 660,661 // operator == ver

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 式が入るブラケット内要素。(括弧を表す。文脈による優先順位が適用される。)
	/// </summary>
	public class CircleBracketed : BracketedPhrase, IExpressionPhrase
	{
		/// <summary>
		/// When no inner phrases are given, an empty array is passed instead of null.
		/// </summary>
		public CircleBracketed(IPhrase start, IPhrase end)
			: base(start, new IPhrase[0], end)
        {
        }
		
        public CircleBracketed(IPhrase start, IPhrase[] innerPhrases, IPhrase end)
            : base(start, innerPhrases, end)
        {
        }

       
        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.CircleBracketed;
            }
        }
	}
}
