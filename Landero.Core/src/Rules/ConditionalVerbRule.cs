/*
 * Builds a 仮定形動詞字句 from the matched text and this rule's verb, and through VerbRuleBase answers
 * type checks for that class.
 */
using Landero.Model.Phrase;
using Landero.Model;

namespace Rules
{
	/// <summary>動詞</summary>
    internal class ConditionalVerbRule
        : Converters.VerbRuleBase<Landero.Model.仮定形動詞字句>
	{
        #region  コンストラクタ
        internal ConditionalVerbRule(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion




        public override Token FindToken(App.Delegates.ParseContext<App.Delegates.IPhraseResolver> tokenInfo, string value)
		{
			return new Landero.Model.仮定形動詞字句(value, this.Verb);
		}
	}
}
