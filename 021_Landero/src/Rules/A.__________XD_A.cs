using Landero.Model.Phrase;
using Landero.Model;
using App.Delegates;
using Converters;
using Rules;

namespace Rules
{
	/// <summary>動詞</summary>
    internal class NegativeConditionalVerbRule
		: VerbRuleBase<Landero.Model.動詞否定仮定形字句>
	{
        #region  コンストラクタ
        internal NegativeConditionalVerbRule(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion




        public override Token FindToken(App.Delegates.ParseContext<App.Delegates.IPhraseResolver> tokenInfo, string value)
		{
			// Must match T0, the negative conditional type.
			return new Landero.Model.動詞否定仮定形字句(value, this.Verb);
		}
	}


    /// <summary>動詞</summary>
    internal class PastVerbRule
        : VerbRuleBase<Landero.Model.動詞過去形字句>
    {
        #region  コンストラクタ
        internal PastVerbRule(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion




        public override Token FindToken(App.Delegates.ParseContext<App.Delegates.IPhraseResolver> tokenInfo, string value)
        {
            // Builds the past form; the value keeps the matched surface text.
            return new Landero.Model.動詞過去形字句(value, this.Verb);
        }
    }


    /// <summary>動詞</summary>
    internal class NominalizedVerbRule
        : VerbRuleBase<Landero.Model.動詞名詞化字句>
    {
        #region  コンストラクタ
        internal NominalizedVerbRule(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion




        public override Token FindToken(App.Delegates.ParseContext<App.Delegates.IPhraseResolver> tokenInfo, string value)
        {
            // Builds the nominalized form for this verb.
            return new Landero.Model.動詞名詞化字句(value, this.Verb);
        }
    }
}
