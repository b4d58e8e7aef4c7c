/*
 * Pairs a phrase with the exclamation token that follows it; it takes the inner phrase's type and
 * lists its children as the phrase first, then the token.
 */
namespace Landero.Model.Phrase
{
    public class ExclamatedPhrase : PhraseContainer
    {
        internal readonly ExclamationToken ExclamationToken;
        internal readonly IPhrase ActualPhrase;

        internal ExclamatedPhrase(IPhrase phrase, ExclamationToken exclamationToken)
        {
            ExclamationToken = exclamationToken;
            ActualPhrase = phrase;
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.ExclamatedPhrase;
            }
        }

        public override Landero.TypeModel.PType GetPType()
        {
            // Needs a non-null inner phrase; otherwise this throws NullReferenceException.
            return ActualPhrase.GetPType();
        }


        public override string ToString()
        {
            return string.Format("{0}({1})", this.Text, this.GetType().Name);
        }

        public override IPhrase[] Phrases
        {
            get
            {
                return new IPhrase[] { ActualPhrase, ExclamationToken };
            }
        }
    }
}
