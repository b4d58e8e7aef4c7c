/*
 * Wraps a NotCondition phrase; on each read, 末尾 and 式 pass its aty and Expression parts, together
 * with the scope, to 句.cgm.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Exceptions;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    public class 否定条件句 : 条件句
    {
        NotCondition phrase;
        internal 否定条件句(NotCondition phrase, IScope scope) : base(phrase, scope) { this.phrase = phrase; }

        public 句 末尾 { get { return 句.cgm(phrase.aty, scope); } }
        public 句 式 { get { return 句.cgm(phrase.Expression, scope); } }
    }
}
