/*
 * Models a condition made of an expression phrase followed by a suffix token, keeping the
 * sub-phrase array, expression and token exactly as passed in. Its value type is fixed and does
 * not depend on the expression.
 */
using System;
using System.Diagnostics;

using Landero.Model.Expression;
using Landero.Model.Reference;
using Landero.TypeModel;

using utopia;

namespace Landero.Model.Phrase
{
    public class ConditionExprSuffixPhrase : PhraseContainer
    {
        readonly Token _suffix;
        readonly IPhrase _expr;

        //介助プロパティ
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly IPhrase[] _phrases;

        /// <summary>
        /// The phrases array is stored by reference, so later changes to it show through Phrases;
        /// no argument is checked for null.
        /// </summary>
        internal ConditionExprSuffixPhrase(IPhrase[] phrases, IPhrase expr, Token suffix)
        {
            _phrases = phrases;
            _expr = expr;
            _suffix = suffix;
        }

        /// <summary>
        /// 下位のフレーズを取得します。
        /// </summary>
        public override IPhrase[] Phrases => _phrases;

        /// <summary>
        /// 式フレーズを取得します。
        /// </summary>
        public IPhrase ExprPhrase => _expr;

        /// <summary>
        /// サフィックスのトークンを取得します。
        /// </summary>
        public Token SuffixToken => _suffix;

        /// <summary>
        /// フレーズ種を取得します。
        /// </summary>
        public override PhraseTypes PhraseType => PhraseTypes.ConditionSuffix;

        public override PType GetPType()
        {
            // ExprPhrase is not inspected; every instance yields the same CoreLibrary.真偽値 type.
            return CoreLibrary.真偽値.型;
        }

        public override string ToString()
        {
            // The output is the inherited Text, a space, then the runtime class name.
            return String.Format("{0} {1}", this.Text , this.GetType().Name);
        }
    }
}
