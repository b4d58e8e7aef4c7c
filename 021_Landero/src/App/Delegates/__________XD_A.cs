using Converters;
using Landero.Model.Phrase;
using Landero.Model;
using Resources;
using Rules;

namespace App.Delegates
{
    /// <summary>動詞</summary>
    internal class ShortContinuativeVerbRule
        : VerbRuleBase<Landero.Model.短縮連用形動詞字句>
    {
        #region  コンストラクタ
        internal ShortContinuativeVerbRule(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion




        public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            // Builds the shortened continuative form; T0 and the constructed type have to stay the
            // same.
            return new Landero.Model.短縮連用形動詞字句(value, this.Verb);
        }
    }


    /// <summary>動詞</summary>
    internal class VerbNegativeRule
        : VerbRuleBase<Landero.Model.動詞否定形字句>
    {
        #region  コンストラクタ
        internal VerbNegativeRule(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion





        public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            // The negative form token, bound to this rule's verb.
            return new Landero.Model.動詞否定形字句(value, this.Verb);
        }
    }
}
