/*
 * Resolver for conjunctive particles: it implements IPhraseResolver directly, without a matcher
 * base, and wraps the given text in a 連用助詞字句.
 */
using System;
using App.Delegates;
using Landero;
using Landero.Model.Phrase;
using Resources;
using Landero.Model;

namespace Rules
{
    /// <summary>連用助詞</summary>
    internal class ConjunctiveParticleRule
        : IPhraseResolver
    {
        #region  コンストラクタ
        /// <summary>
        /// Protected, so outside code uses Default or a derived class.
        /// </summary>
        protected ConjunctiveParticleRule() : base() { }
        #endregion




        /// <summary>連用助詞</summary>
        public bool IsType(Type type)
        {
            return type.IsAssignableFrom(typeof(連用助詞字句));
        }


        /// <summary>連用助詞</summary>
        public bool IsPhraseType(PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(連用助詞字句));
        }


        public Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            // Each call returns a new token, and the text is kept unchanged.
            return new 連用助詞字句(value);
        }

        public static readonly ConjunctiveParticleRule Default = new ConjunctiveParticleRule();
    }
}
