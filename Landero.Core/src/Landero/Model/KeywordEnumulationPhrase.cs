/*
 * Groups a sequence of keyword phrases into one container whose text and range come from them.
 */
namespace Landero.Model
{
    /// <summary>
    /// キーワードの列挙を表す句
    /// </summary>
    public class KeywordEnumulationPhrase :
        PhraseContainer
    {
        private readonly IPhrase[] phrases;

        /// <summary>
        /// The array is stored as passed, so Phrases returns the caller's instance and Replace
        /// rewrites it in place.
        /// </summary>
        public KeywordEnumulationPhrase(IPhrase[] phrases)
        {
            this.phrases = phrases;
        }

        public override IPhrase[] Phrases
        {
            get { return this.phrases; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.KeywordEnumulation; }
        }
    }
}
