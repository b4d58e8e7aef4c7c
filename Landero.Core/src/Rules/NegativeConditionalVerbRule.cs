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

        /// <summary>
        /// The other verbs whose 「…たもの」 is this word: 引く's 引いたもの is also the procedure named 引いたもの,
        /// 割る's 割ったもの also 割った's.
        /// </summary>
        readonly System.Collections.Generic.List<Landero.TypeModel.動詞語> others = new System.Collections.Generic.List<Landero.TypeModel.動詞語>();

        internal void Join(Landero.TypeModel.動詞語 verb)
        {
            if (verb != this.Verb && !others.Contains(verb)) others.Add(verb);
        }


        public override Token FindToken(App.Delegates.ParseContext<App.Delegates.IPhraseResolver> tokenInfo, string value)
        {
            // Builds the nominalized form for this verb. A word of several verbs takes the procedures of them all, but a
            // type that names a procedure so itself (基本数学計算's 引いたもの) answers with that one, not with its 引く.
            Landero.TypeModel.動詞語 verb = this.Verb;
            if (others.Count > 0)
            {
                var all = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Prepend(others, this.Verb));
                var named = all.FindAll(v => v.FullName == value || v.FullName + "もの" == value);
                verb = new Landero.TypeModel.動詞語(this.Verb.FullName, this.Verb.ShortName, this.Verb.Yomigana);
                foreach (Landero.TypeModel.動詞語 joined in all)
                    foreach (Landero.TypeModel.手順定義 method in joined.Overloads)
                        if (named.Contains(joined) || !named.Exists(n => n.Overloads.Exists(o => o.DeclaringType == method.DeclaringType)))
                            verb.AddOverload(method);
            }
            return new Landero.Model.動詞名詞化字句(value, verb);
        }
    }
}
