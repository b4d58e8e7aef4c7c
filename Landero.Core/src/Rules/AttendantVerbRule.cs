/*
 * Builds a 付帯連用形動詞字句 from the matched text and the verb the rule holds; VerbRuleBase makes the
 * rule answer only for that token type.
 */
using Landero.Model.Phrase;
using Landero.Model;

namespace Rules
{
	/// <summary>動詞</summary>
    internal class AttendantVerbRule
        : Converters.VerbRuleBase<Landero.Model.付帯連用形動詞字句>
	{
        #region  コンストラクタ
        internal AttendantVerbRule(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion




        public override Token FindToken(App.Delegates.ParseContext<App.Delegates.IPhraseResolver> tokenInfo, string value)
		{
			return new Landero.Model.付帯連用形動詞字句(value, this.Verb);
		}
	}
}
