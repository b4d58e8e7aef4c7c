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

        /// <summary>
        /// The other verbs whose negative form is this word: 辞書's 存在するか says 存在しない as 配列形's 存在する does.
        /// </summary>
        readonly System.Collections.Generic.List<Landero.TypeModel.動詞語> others = new System.Collections.Generic.List<Landero.TypeModel.動詞語>();

        internal void Join(Landero.TypeModel.動詞語 verb)
        {
            if (verb != this.Verb && !others.Contains(verb)) others.Add(verb);
        }


        public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            // The negative form token, bound to this rule's verb; a word of several verbs takes the procedures of them all.
            Landero.TypeModel.動詞語 verb = this.Verb;
            if (others.Count > 0)
            {
                verb = new Landero.TypeModel.動詞語(this.Verb.FullName, this.Verb.ShortName, this.Verb.Yomigana);
                foreach (Landero.TypeModel.動詞語 joined in System.Linq.Enumerable.Prepend(others, this.Verb))
                    foreach (Landero.TypeModel.手順定義 method in joined.Overloads)
                        verb.AddOverload(method);
            }
            return new Landero.Model.動詞否定形字句(value, verb);
        }
    }
}
