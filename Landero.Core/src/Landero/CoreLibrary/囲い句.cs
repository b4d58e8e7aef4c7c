/*
 * Wraps a bracketed phrase; on each read, 中身 passes its inner ActualPhrase and the scope to 句.cgm.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Exceptions;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    public class 囲い句 : 句
    {
        BracketedPhrase phrase;
        /// <summary>
        /// The as cast leaves the field null when the phrase is not a BracketedPhrase.
        /// </summary>
        internal 囲い句(IPhrase phrase, IScope scope) : base(phrase, scope) {this.phrase = phrase as BracketedPhrase; }

        /// <summary>
        /// 中身を取得します。
        /// </summary>
        /// <value>句</value>
        public 句 中身 { get { return 句.cgm(phrase.ActualPhrase, scope); } }
    }
}
