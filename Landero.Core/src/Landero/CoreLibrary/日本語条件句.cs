/*
 * Wraps a ConditionSentence; on each read, 左辺 and 右辺 pass its left and right phrases, together
 * with the scope, to 句.cgm.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Exceptions;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    public class 日本語条件句 : 句
    {
        ConditionSentence phrase;
        internal 日本語条件句(ConditionSentence phrase, IScope scope) : base(phrase, scope) { this.phrase = phrase; }

        public 句 左辺 { get { return 句.cgm(phrase.LeftPhrase, scope); } }
        public 句 右辺 { get { return 句.cgm(phrase.RightPhrase, scope); } }
    }
}
