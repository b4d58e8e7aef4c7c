/*
 * Represents a range built from a begin phrase, a separator token and an end phrase. Text, range,
 * position lookup and the child list are each rebuilt from those three parts on every access
 * rather than stored. The type it reports is always the 範囲型 type, whatever the ends contain.
 */
using System;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 範囲句を表します。
    /// </summary>
    public class 範囲句 : IPhrase, IPhraseContainer
    {
        /// <summary>
        /// この範囲句の始めの値を表す句を取得します。
        /// </summary>
        public readonly IPhrase Begin;

        /// <summary>
        /// この範囲句の終りの値を表す句を取得します。
        /// </summary>
        public readonly IPhrase End;

        /// <summary>
        /// The separator token sits between Begin and End in every array built below.
        /// </summary>
        internal readonly KeywordRules.WaveSymbolToken _sep;

        internal 範囲句(IPhrase begin, KeywordRules.WaveSymbolToken sep, IPhrase end)
        {
            this.Begin = begin;
            _sep = sep;
            this.End = end;
        }

        /// <summary>
        /// 句の種類を取得します
        /// </summary>
        public PhraseTypes PhraseType
        {
            get { return PhraseTypes.範囲句; }
        }

        public string DisplayText
        {
            get
            {
                return this.Text;
            }
        }

        public virtual string ActualText
        {
            get
            {
                return this.Text;
            }
        }

        public string Text
        {
            get
            {
                return PPhrase.ToString(new IPhrase[] { Begin, _sep, this.End });
            }
        }

        public int TextLength
        {
            get
            {
                return this.Range.Length;
            }
        }

        /// <summary>
        /// 句のコード上の範囲を取得します。
        /// </summary>
        public CodeRange Range
        {
            get
            {
                return PPhrase.GetRange(new IPhrase[] { Begin, _sep, this.End });
            }
        }

        public PType GetPType()
        {
            // The ends are not looked at, so the type does not depend on whether they are numbers
            // or anything else.
            return PluginManager.ConvertType(typeof(CoreLibrary.範囲型));
        }

        /// <summary>
        /// 指定した位置にあるコード要素を取得します。
        /// </summary>
        /// <param name="comp">位置の比較子。</param>
        /// <returns>指定した位置にある<see cref="ICodeElement"/>。</returns>
        public ICodeElement GetElementFromPosition(IPositionComparer comp)
        {
            return PPhrase.FindElementFromPosition(comp, new IPhrase[] { Begin, _sep, this.End });
        }

        /// <summary>
        /// この範囲句に含まれる句を取得します。
        /// </summary>
        public IPhrase[] Phrases
        {
            get
            {
                // A new array on every call, so changing the returned array does not change this
                // phrase.
                return new IPhrase[] { Begin, _sep, End };
            }
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", Text, GetType().Name);
        }
    }

}
