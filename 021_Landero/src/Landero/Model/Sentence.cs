using System.Collections.Generic;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 補語と動詞から成る一つの文を表します。
    /// </summary>
    public class Sentence : SentenceBase
    {
        private readonly IPhrase[] phrases;

        public Sentence(IPhrase[] phrases)
        {
            this.phrases = phrases;
            this.parsedPhrases = phrases;
        }

        public override IPhrase[] Phrases
        {
            get { return phrases; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.Sentence; }
        }
    }
}
