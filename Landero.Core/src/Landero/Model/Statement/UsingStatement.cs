/*
 * Wraps a sentence as a meta statement reported as PhraseTypes.ImportStatement and supplies a hint
 * resource.
 */
using System;
using Landero.Model.Phrase;
using utopia;

namespace Landero.Model.Statement
{
    public class UsingStatement : MetaStatement, IHintProvider, ICodeElement
    {
        public UsingStatement(Sentence sentence) :
            base(sentence)
        {
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ImportStatement; }
        }

        /// <summary>
        /// Returns P.DocumentResource.導入文 as it is, the same value for every instance.
        /// </summary>
        public String GetHintUrl()
        {
            return P.DocumentResource.導入文;
        }
    }
}
