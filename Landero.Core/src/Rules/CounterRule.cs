/*
 * Resolver that wraps the given text in a 助数詞字句; like the other direct IPhraseResolver rules, it
 * is shared through a single Default instance.
 */
using System;
using Landero.Model.Phrase;
using Resources;
using Landero.Model;
using Landero.TypeModel;
using Landero;
using App.Delegates;

namespace Rules
{
    /// <summary>助数詞</summary>
    internal class CounterRule
        : IPhraseResolver
    {
        #region  コンストラクタ
        /// <summary>
        /// Protected; Default is the shared instance.
        /// </summary>
        protected CounterRule() : base() { }
        #endregion




        public bool IsType(Type type)
        {
            // True for 助数詞字句 or for any of its base classes or interfaces.
            return type.IsAssignableFrom(typeof(Landero.Model.助数詞字句));
        }


        public bool IsPhraseType(PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(Landero.Model.単位数詞字句));
        }


        public Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            return new Landero.Model.助数詞字句(value);
        }
        public static readonly CounterRule Default = new CounterRule();
    }
}
