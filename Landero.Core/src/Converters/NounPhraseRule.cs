/*
 * Matches either of two keyword spellings from StringTable and turns the match into a
 * NaParticleToken that keeps the matched text; one shared instance serves all lookups.
 */
using App.Delegates;
using Rules;
using System;
using Resources;
using Landero.Model;
using Landero;
using Landero.TypeModel;

namespace Converters
{
    /// <summary>「な」</summary>
    internal class NounPhraseRule
        : KeywordMatcher
    {
        #region  コンストラクタ
        /// <summary>
        /// Private; the two spellings are fixed here and Default is the only instance.
        /// </summary>
        NounPhraseRule()
            : base(new string[] { StringTable.GetString27(), StringTable.GetString381() })
        {
        }
        #endregion



        public override bool IsType(System.Type type)
        {
            // True when type is NaParticleToken or one of its base types or interfaces.
            return type.IsAssignableFrom(typeof(global::KeywordRules.NaParticleToken));
        }

        public override bool IsPhraseType(Landero.PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(global::KeywordRules.NaParticleToken));
        }


        public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            return new global::KeywordRules.NaParticleToken(value);
        }


        public static readonly NounPhraseRule Default = new NounPhraseRule();
    }
}
