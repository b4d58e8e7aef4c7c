/*
 * Base resolver for verbs: it holds the 動詞語 given at construction and binds it into every token it
 * builds, with virtual checks that derived form rules narrow to their own token class.
 */
using System;
using Landero;
using Landero.Model;
using App.Delegates;

namespace Rules
{
    /// <summary>動詞</summary>
    internal class VerbRule
        : IPhraseResolver
    {
        /// <summary>
        /// Set by the constructor; derived rules pass it into each token they build.
        /// </summary>
        protected internal Landero.TypeModel.動詞語 Verb;


        #region  コンストラクタ
        internal VerbRule(Landero.TypeModel.動詞語 verb)
        {
            Verb = verb;
        }
        #endregion




        public virtual bool IsType(Type type)
        {
            return type.IsAssignableFrom(typeof(動詞字句));
        }


        public virtual bool IsPhraseType(PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(動詞字句));
        }


        public virtual Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            return new 動詞字句(value, Verb);
        }
    }
}
