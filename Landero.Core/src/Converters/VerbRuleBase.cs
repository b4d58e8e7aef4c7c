/*
 * Narrows VerbRule's type checks from 動詞字句 to T0; derived rules override FindToken to build a T0,
 * otherwise VerbRule's default would return a plain 動詞字句.
 */
using System;
using Landero;
using Rules;

namespace Converters
{
    /// <summary>動詞</summary>
    internal abstract class VerbRuleBase<T0>
        : VerbRule
    {
        #region  コンストラクタ
        internal VerbRuleBase(Landero.TypeModel.動詞語 verb) : base(verb) { }
        #endregion




        public override bool IsType(Type type)
        {
            return type.IsAssignableFrom(typeof(T0));
        }


        public override bool IsPhraseType(PhraseTypes type)
        {
            return type == Landero.Model.PPhrase.GetPhraseType(typeof(T0));
        }
    }
}
