/*
 * A square-bracket expression phrase. Every constructor hands the start, the inner content and the
 * end to BracketedPhrase, and a single inner phrase is wrapped in a one-element array.
 */
namespace Landero.Model.Phrase
{
	/// <summary>
	/// 式が入るブラケット内要素。[]括弧を表す。
	/// </summary>
	public class SquareBracketed : BracketedPhrase, IExpressionPhrase
	{
		/// <summary>
		/// This overload calls the two-argument base constructor directly, without passing any
		/// inner phrases.
		/// </summary>
		public SquareBracketed(IPhrase start, IPhrase end)
            : base(start, end)
        {
        }
        public SquareBracketed(IPhrase start, IPhrase innerPhrase, IPhrase end)
            : base(start, new IPhrase[] { innerPhrase }, end)
        {
        }
		
		public SquareBracketed(IPhrase start, IPhrase[] innerPhrases, IPhrase end)
			: base(start, innerPhrases, end)
		{
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.SquareBracketed;
			}
		}
	}
}
