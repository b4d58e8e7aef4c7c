/*
 * A single shared string matcher for the pattern held in StringTable.GetString596 that wraps each
 * match in a ひらがな字句 carrying the matched text.
 */
using System;
using Landero;
using Landero.Model;
using App.Delegates;
using Rules;
using Resources;

namespace Converters
{
    /// <summary>ひらがな</summary>
    internal class HiraganaRule
        : StringMatcher
    {
        /// <summary>
        /// The constructor is private, so Default is the only instance.
        /// </summary>
        HiraganaRule() : base(StringTable.GetString596()) { }
        public override bool IsType(Type type)
        {
            // True for ひらがな字句 itself or for any base class or interface of it.
            return type.IsAssignableFrom(typeof(ひらがな字句));
        }

        public override bool IsPhraseType(PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(ひらがな字句));
        }

        public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            return new ひらがな字句(value);
        }


        public static readonly HiraganaRule Default = new HiraganaRule();
    }
}
