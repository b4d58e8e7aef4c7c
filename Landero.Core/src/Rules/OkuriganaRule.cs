/*
 * Resolver for okurigana text: each call wraps the given value in a new 送りがな字句, with type checks
 * keyed to that class.
 */
using Landero;
using Landero.Model;
using System;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Resources;
using App.Delegates;

namespace Rules
{
	/// <summary>送りがな</summary>
	internal class OkuriganaRule
		: IPhraseResolver
	{
        #region  コンストラクタ
        /// <summary>
        /// Private, leaving Default as the only instance.
        /// </summary>
        OkuriganaRule() : base() { }
        #endregion



        public bool IsType(Type type)
		{
			// Matches 送りがな字句 or any type it derives from or implements.
			return type.IsAssignableFrom(typeof(送りがな字句));
		}

		public bool IsPhraseType(PhraseTypes type)
		{
			return type == Landero.Model.PPhrase.GetPhraseType(typeof(送りがな字句));
		}

		public Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
		{
			return new 送りがな字句(value);
		}


        public static readonly OkuriganaRule Default = new OkuriganaRule();
    }
}
