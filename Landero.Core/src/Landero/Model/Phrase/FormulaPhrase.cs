/*
 * Represents an arithmetic expression phrase. The constructor keeps every given phrase in _phrases
 * for text, length, position and element lookup, and copies into formula only those that are not
 * spaces, remarks, line breaks or commas. While copying, it infers the numeric precision of the
 * result from the operators and operand types, and GetPType maps that precision to a well-known
 * type. Derived classes supply only PhraseType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
    public abstract class 演算式句 : IPhrase, IStatement, IPhraseContainer, ICodeElementContainer, ICodeElement
    {
        /// <summary>
        /// Unfiltered input, so Text, TextLength, Position and position lookup still account for
        /// the spaces and commas that formula drops.
        /// </summary>
        internal readonly IPhrase[] _phrases;

        /// <summary>計算式を表わす<see cref="IPhrase"/>配列を取得します。</summary>
        public readonly IPhrase[] formula;

        /// <summary>
        /// Widest numeric kind seen so far; GetPType reads it and treats any value outside its
        /// cases as Double.
        /// </summary>
        NumberType accuracy;

        internal NumberType PrecisionType
        {
            get { return accuracy; }
        }

        /// <summary>
        /// 派生クラスでこのプロパティをオーバーライドします。
        /// 継承したクラスの型に内在する最も厳密なカテゴリを表わす
        /// <see cref="PhraseTypes"/>列挙体の値を返します。
        /// </summary>
        public abstract PhraseTypes PhraseType { get; }

        /// <summary><paramref name="phrases"/>から<see cref="演算式句"/>オブジェクトを初期化します。</summary>
        protected 演算式句(IPhrase[] phrases)
        {
            _phrases = phrases;
            // Set by a division, by an operand without a type, or by an operand of a non-numeric
            // type; once set, it forces Double at the end whatever the operands raised accuracy
            // to.
            bool isComplex = false;
            var list = new List<IPhrase>(phrases.Length);
            for (int i = 0; i < phrases.Length; i++)
            {
                var ip = phrases[i];
                if (ip is ISpaceRemarkToken
                    || ip.PhraseType == PhraseTypes.改行字句
                    || ip.PhraseType == PhraseTypes.カンマ字句)
                {
                    continue;
                }
                list.Add(ip);

                // Division only sets isComplex and then reaches the check below, which skips the
                // rest of this iteration; for example 6 / 3 with two integers ends as Double, not
                // Integer.
                if (ip is 除算演算子字句)
                {
                    isComplex = true;
                }
                else if (ip is 剰演算子字句)
                {
                    // Modulo forces Double unless Decimal was already reached. The continue skips
                    // the operand logic, but later operands can still raise the precision to Decimal.
                    if (accuracy != NumberType.Decimal)
                    {
                        accuracy = NumberType.Double;
                    }
                    continue;
                }
                else if (ip is 演算子字句)
                {
                    continue;
                }
                // After a division, a typeless operand or a Decimal operand, later operands no
                // longer change the precision.
                if (isComplex || accuracy == NumberType.Decimal)
                {
                    continue;
                }
                if (ip.GetPType() == null)
                {
                    isComplex = true;
                    continue;
                }
                Type pt = ip.GetPType().ManagedType;
                if (pt == WKTypes.Int || pt == WKTypes.整数)
                {
                    // Integer only replaces the starting value, so 1 + 2 gives Integer but an
                    // Integer seen after Long stays Long.
                    if (accuracy == NumberType.None)
                    {
                        accuracy = NumberType.Integer;
                    }
                }
                else if (pt == typeof(long) || pt == typeof(PLong))
                {
                    // Long does not lower Float or Double; this makes the result order-dependent:
                    // a Float operand then a Long one stays Float, while a Long operand then a
                    // Float one stays Long.
                    if (accuracy != NumberType.Float && accuracy != NumberType.Double)
                    {
                        accuracy = NumberType.Long;
                    }
                }
                else if (pt == typeof(float) || pt == typeof(PFloat))
                {
                    if (accuracy != NumberType.Long && accuracy != NumberType.Double)
                    {
                        accuracy = NumberType.Float;
                    }
                }
                else if (pt == typeof(double) || pt == typeof(PDouble))
                {
                    // Double wins over Integer, Long and Float whatever their order; for example x
                    // * 1.5 with an integer x ends as Double.
                    accuracy = NumberType.Double;
                }
                else if (pt == typeof(decimal) || pt == typeof(PDecimal))
                {
                    // Decimal is set unconditionally, and the check above then ignores every later
                    // operand.
                    accuracy = NumberType.Decimal;
                }
                else
                {
                    isComplex = true;
                }
            }
            // A complex expression falls back to Double even if Decimal was reached before the
            // division or typeless operand.
            if (isComplex)
            {
                accuracy = NumberType.Double;
            }
            formula = list.ToArray();
        }

        /// <summary>
        /// この句が表わしている計算式を、空白・改行・カンマを除いて取得します。
        /// </summary>
        public IPhrase[] Formula
        {
            get { return formula; }
        }

        #region IPhrase

        /// <summary>
        /// この<see cref="演算式句"/>オブジェクトによって表わされる文字列をそのまま取得します。
        /// </summary>
        public string DisplayText
        {
            get { return this.Text; }
        }

        /// <summary>
        /// この<see cref="演算式句"/>オブジェクトによって表わされる文字列をそのまま取得します。
        /// </summary>
        public virtual string ActualText
        {
            get { return this.Text; }
        }

        /// <summary>
        /// この<see cref="演算式句"/>オブジェクトによって表わされる文字列をそのまま取得します。
        /// </summary>
        public string Text
        {
            // Built from the unfiltered phrases, so the text keeps its original spacing and
            // commas.
            get { return PPhrase.getText(_phrases); /*_phraseの合計*/ }
        }

        /// <summary>
        /// この<see cref="演算式句"/>オブジェクトによって表わされる文字列の長さを取得します。
        /// </summary>
        public int TextLength
        {
            get { return PPhrase.getTextLength(_phrases); }
        }

        /// <summary>
        /// この<see cref="演算式句"/>オブジェクトの字句が記録されている最初の位置を取得します。
        /// </summary>
        public CodePosition Position
        {
            get { return PPhrase.getPosition(_phrases); }
        }

        /// <inheritdoc />
        public virtual PType GetPType()
        {
            // Each precision is turned into a script type through PluginManager.ConvertType; no
            // division or numeric operand at all leaves the starting value and so yields Double.
            switch (accuracy)
            {
                case NumberType.Integer:
                    return PluginManager.ConvertType(WKTypes.Int);
                case NumberType.Long:
                    return PluginManager.ConvertType(WKTypes.Long);
                case NumberType.Float:
                    return PluginManager.ConvertType(WKTypes.Float);
                case NumberType.Double:
                    return PluginManager.ConvertType(WKTypes.Double);
                case NumberType.Decimal:
                    return PluginManager.ConvertType(WKTypes.Decimal);
                default:
                    return PluginManager.ConvertType(WKTypes.Double);
            }
        }

        /// <summary>
        /// 指定された位置に位置する<see cref="ICodeElement"/>オブジェクトを取得します。
        /// </summary>
        /// <returns>
        /// <see cref="ICodeElement"/>オブジェクト。
        /// </returns>
        public ICodeElement GetElementFromPosition(int position)
        {
            // Searches the unfiltered phrases, so a position that falls on a dropped space or
            // comma can still be resolved.
            return PPhrase.getElementFromPosition(position, this._phrases);
        }

        /// <summary>
        /// The container view exposes the unfiltered phrases, unlike the public Formula property.
        /// </summary>
        IPhrase[] IPhraseContainer.Phrases
        {
            get
            {
                return this._phrases;
            }
        }

        #endregion

        /// <returns>句の文字列と型名。</returns>
        public override string ToString()
        {
            return String.Format("{0}({1})", Text, GetType().Name);
        }
    }
}
