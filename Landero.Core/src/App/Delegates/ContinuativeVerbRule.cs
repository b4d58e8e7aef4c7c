/*
 * Turns a matched continuative verb form into a 連用形動詞字句 bound to the verb this rule was created
 * for.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Resources;
using Converters;
using Rules;

namespace App.Delegates
{
    /// <summary>動詞</summary>
    internal class ContinuativeVerbRule
        : VerbRuleBase<Landero.Model.連用形動詞字句>
    {
        #region  コンストラクタ
        internal ContinuativeVerbRule(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion



        public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            // The text comes from the match, and the verb comes from the rule.
            return new Landero.Model.連用形動詞字句(value, this.Verb);
        }
    }
}
