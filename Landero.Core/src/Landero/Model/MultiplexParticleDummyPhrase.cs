/*
 * Placeholder phrase container grouping several phrases, given up front or appended to Elements
 * afterward; its type is always the core array type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landero.Model
{
    public class MultiplexParticleDummyPhrase : PhraseContainer
    {
        IPhrase[] fixedPhrases = null;
        
        public readonly List<IPhrase> Elements = new List<IPhrase>();

        internal MultiplexParticleDummyPhrase() { }

        internal MultiplexParticleDummyPhrase(IPhrase[] phrases)
        {
            fixedPhrases = phrases;
        }
        
        /// <summary>
        /// An array passed to the constructor takes precedence and Elements is then ignored;
        /// otherwise each read copies Elements anew, so later additions show up.
        /// </summary>
        public override IPhrase[] Phrases => fixedPhrases == null ? Elements.ToArray() : fixedPhrases;

        public override PhraseTypes PhraseType => PhraseTypes.MultipleParticleDummy;

        public override Landero.TypeModel.PType GetPType()
        {
            return Landero.CoreLibrary.配列形.ArrayType;
        }

        public override string ToString() => String.Format(oa.pi.bz(), Text, GetType().Name);
    }
}
