/*
 * Generic string matcher whose match of the given text produces a fresh T0, so one class serves
 * every token type that fixes its own content.
 */
using App.Delegates;
using Rules;
using System;
using Resources;
using Landero;
using Landero.Model;
using Landero.TypeModel;

namespace Converters
{
    /// <summary>助詞</summary>
    internal class TokenRule2<T0>
		:StringMatcher
        where T0: Token, new()
	{
        #region  コンストラクタ
        internal TokenRule2(string value) : base(value) { }
        #endregion




        public override bool IsType( Type type)
        {
            return type.IsAssignableFrom(typeof(T0));
        }


        public override bool IsPhraseType(PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(T0));
        }


		public override Token FindToken(ParseContext<IPhraseResolver> tokenInfo, string value)
		{
			// value is ignored; T0's parameterless constructor must supply whatever text the token
			// holds.
			return new T0();
		}
	}
}
