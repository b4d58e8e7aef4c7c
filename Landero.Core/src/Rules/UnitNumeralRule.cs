/*
 * Resolver for unit numerals: each call wraps the given value in a new 単位数詞字句, and the type and
 * phrase-type checks are both keyed to that class.
 */
using App.Delegates;
using Rules;
using System;
using Landero.Model.Phrase;
using Resources;
using Landero.Model;
using Landero.TypeModel;
using Landero;

namespace Rules
{
    /// <summary>単位数詞</summary>
    internal class UnitNumeralRule
        : IPhraseResolver
    {
        #region  コンストラクタ
        /// <summary>
        /// Protected; outside code goes through Default.
        /// </summary>
        protected UnitNumeralRule() : base() { }
        #endregion




        public bool IsType(Type type)
        {
            // True for 単位数詞字句 or for any of its base classes or interfaces.
            return type.IsAssignableFrom(typeof(Landero.Model.単位数詞字句));
        }


        public bool IsPhraseType(PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(単位数詞字句));
        }


        public Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            return new 単位数詞字句(value);
        }
        public static readonly UnitNumeralRule Default = new UnitNumeralRule();
    }
}
