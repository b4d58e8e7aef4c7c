/*
 * Matches the pronoun keywords listed in Words.代名詞 and picks the pronoun token by the integer tag
 * of the rule that matched, not by the text.
 */
using Landero.Model;
using System;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Resources;
using App.Delegates;
using Rules;

namespace Converters
{
    /// <summary>代名詞</summary>
    internal class PronounRule
		:KeywordMatcher
	{
        #region  コンストラクタ
        /// <summary>代名詞</summary>
        PronounRule() : base(Landero.Words.代名詞) { }
        #endregion



        public override bool IsType( Type type)
		{
			// Checks in the other direction from most rules here: true for 代名詞字句 and any type
			// derived from it.
			return typeof(代名詞字句).IsAssignableFrom(type);
		}

        public override bool IsPhraseType(Landero.PhraseTypes type)
        {
            switch (type)
            {
                // Four phrase types count as pronouns; any other returns false.
                case Landero.PhraseTypes.代名詞字句:
                case Landero.PhraseTypes.それ代名詞字句:
                case Landero.PhraseTypes.自分代名詞字句:
                case Landero.PhraseTypes.継承元代名詞字句:
                    return true;
                default:
                    return false;
            }
        }

        public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            // The matched rule is read as a TaggedRule<int>; tags 0 to 3 pick specific tokens, and
            // every other tag, such as 4, gives それら代名詞字句.
            int kind = ((tokenInfo.GetMatchedRule() as TaggedRule<int>).Value());
            if (kind == 0) return new それ代名詞字句();
            if (kind == 1) return new これ代名詞字句();
            if (kind == 2) return new 自分代名詞字句();
            if (kind == 3) return new global::KeywordRules.InheritSourcePronounToken();
            return new それら代名詞字句();
        }


        public static readonly PronounRule Default = new PronounRule();
    }
}
