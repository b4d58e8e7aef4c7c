/*
 * Matches the special-variable keywords in Words.特別変数 and builds a 特別変数字句 from the integer tag of
 * the matching rule rather than from its text.
 */
using Landero;
using Landero.Model;
using System;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Resources;
using App.Delegates;
using Rules;

namespace Converters
{
	/// <summary>特別変数</summary>
	internal class SpecialVariableRule
		: KeywordMatcher
	{
        #region  コンストラクタ
        SpecialVariableRule() : base(Landero.Words.特別変数) { }
        #endregion


		public override bool IsType( Type type)
		{
			return type.IsAssignableFrom(typeof(特別変数字句));
		}

		public override bool IsPhraseType(PhraseTypes type)
		{
			return type == Landero.Model.PPhrase.GetPhraseType(typeof(Landero.Model.特別変数字句));
		}

		public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
		{
			// The tag is passed straight to the token; the matched text value is not used.
			return new 特別変数字句( ( (tokenInfo.GetMatchedRule() as TaggedRule<int>).Value() ) );
		}


        /// <summary>
        /// Private constructor, so this is the only instance.
        /// </summary>
        public static readonly SpecialVariableRule Default = new SpecialVariableRule();
    }
}
