/*
 * Resolves a particle by its matched text, returning a special token for a few fixed spellings, a
 * 主要助詞字句 for the particles in _ALIST, and a plain 助詞字句 otherwise.
 */
using App.Delegates;
using Rules;
using System;
using Resources;
using Landero.Model;
using Landero.TypeModel;
using Landero;

namespace Rules
{
    /// <summary>助詞</summary>
    internal class ParticleRule
        : IPhraseResolver
    {
        #region  コンストラクタ
        protected ParticleRule() : base() { }
        #endregion




        public bool IsType(Type type)
        {
            return type.IsAssignableFrom(typeof(助詞字句));
        }


        public bool IsPhraseType(PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(助詞字句));
        }


        public Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
        {
            // The choice rests on the matched text from the context, while most of the tokens
            // below are built from value.
            string target = tokenInfo.GetMatchedText();

            // The fixed spellings are tested first and in this order, so they win over any _ALIST
            // entry; the GetString27 case yields the same token type that NounPhraseRule builds.
            if (target == Words.である)
                return new global::KeywordRules.ParticleMarker();
            if (target == StringTable.GetString143())
                return new global::KeywordRules.SymbolOperatorToken();
            if (target == StringTable.GetString27())
                return new global::KeywordRules.NaParticleToken(target);
            if (target == CharacterTables.NoParticle)
                return new 連体詞の字句();
            if (target == CharacterTables.GaParticle)
                return new が助詞字句(value);

            bool result = false;
            // A linear scan that stops at the first entry whose Contains accepts the matched text.
            for (var i = 0; i < _ALIST.Length; i += 1)
            {
                if (_ALIST[i].Contains(target))
                {
                    result = true;
                    break;
                }
            }
            if (result == true)
            {
                return new 主要助詞字句(value);
            }

            return new 助詞字句(value);
        }


        /// <summary>
        /// Seven particles that get the 主要助詞字句 class.
        /// </summary>
        static readonly IPParticle[] _ALIST = new[] { PParticle.を, PParticle.へ, PParticle.から, PParticle.まで, PParticle.として, PParticle.で, PParticle.だけ };

        public static readonly ParticleRule Default = new ParticleRule();
    }
}
