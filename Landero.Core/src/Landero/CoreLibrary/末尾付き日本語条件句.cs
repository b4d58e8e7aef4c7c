/*
 * Extends 日本語条件句 for a ConditionSentenceSuffix by adding 末尾, which passes SuffixPhrase and the
 * scope to 句.cgm.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Exceptions;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    public class 末尾付き日本語条件句 : 日本語条件句
    {
        ConditionSentenceSuffix phrase;
        internal 末尾付き日本語条件句(ConditionSentenceSuffix phrase, IScope scope) : base(phrase, scope) { this.phrase = phrase; }

        public 句 末尾 { get { return 句.cgm(phrase.SuffixPhrase, scope); } }
    }
}
