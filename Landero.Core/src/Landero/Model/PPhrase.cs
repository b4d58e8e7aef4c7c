/*
 * Static helpers for flat arrays or collections of phrases. They join text, sum lengths, find the
 * first meaningful position and the overall range, strip whitespace and line breaks, collapse
 * several phrases into one, locate the phrase under a position, and replace phrases in place
 * through nested containers. Several helpers skip null entries. CreateActualPhrase and
 * CreatePhrase work as a pair: the first filters out layout phrases, and the second builds a
 * ParseErrorPhrase or an 未知語字句 from what is left. A static cache maps runtime types to their
 * declared phrase kind.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;

namespace Landero.Model
{

    /// <summary>
    /// 字句に関するユーティリティー
    /// </summary>
    public static class PPhrase
    {
        #region CodePosition

        /// <summary>
        /// 最初に意味を持つ字句のCodePositionを返す。
        /// 空白を取り除くため、見やすくなる。
        /// </summary>
        /// <param name="phrases">ジェネリックコレクション</param>
        /// <returns>CodePosition</returns>
        internal static CodePosition GetCodePosition(params IPhrase[] phrases)
        {
            // The array is viewed as an ICollection so both overloads share one loop.
            return GetCodePosition((ICollection<IPhrase>)phrases);
        }

        /// <summary>
        /// 最初に意味を持つ字句のCodePositionを返す。
        /// 空白を取り除くため、見やすくなる。
        /// </summary>
        /// <param name="phrases">ジェネリックコレクション</param>
        /// <returns>CodePosition</returns>
        internal static CodePosition GetCodePosition(ICollection<IPhrase> phrases)
        {
            // Scans in order and stops at the first non-null phrase whose start is not
            // CodePosition.Empty. If none qualifies, including when the collection is empty,
            // CodePosition.Empty is returned.
            CodePosition result = CodePosition.Empty;
            if (phrases.Count > 0)
                foreach (IPhrase item in phrases)
                {
                    if (item != null)
                    {
                        CodePosition start = item.Range.Start;
                        if (start != CodePosition.Empty)
                        {
                            result = start;
                            break;
                        }
                    }
                }

            return result;
        }
        #endregion

        #region Length

        /// <summary>
        /// 全ての字句を繋げた時の文字数を取得する。
        /// </summary>
        /// <param name="phrases">ジェネリックコレクション</param>
        /// <returns>文字数</returns>
        public static int GetTextLength(params IPhrase[] phrases)
        {
            // Sums TextLength over the non-null phrases. For phrases derived from PhraseBase this
            // is the length of the phrase's range, not of its Text string.
            int result = 0;
            for (int i = 0; i < phrases.Length; i++)
            {
                if (phrases[i] != null)
                {
                    result += phrases[i].TextLength;
                }
            }
            return result;
        }

        /// <summary>
        /// 全ての字句を繋げた時の文字数を取得する。
        /// </summary>
        /// <param name="phrases">ジェネリックコレクション</param>
        /// <returns>文字数</returns>
        public static int GetTextLength(ICollection<IPhrase> phrases)
        {
            // Same rule as the array overload, applied to any collection.
            int result = 0;
            foreach (IPhrase item in phrases)
            {
                if (item != null)
                {
                    result += item.TextLength;
                }
            }
            return result;
        }
        #endregion

        #region Range

        public static CodeRange GetRange(params IPhrase[] phrases)
        {
            // A null array gives CodeRange.Empty; otherwise the IList overload does the work.
            if (phrases == null)
                return CodeRange.Empty;
            return GetRange((IList<IPhrase>)phrases);
        }

        /// <summary>
        /// 字句のStartとEndを取得する。
        /// 要素が全てnullの時はCodeRange.Empty、
        /// 要素が一つだけの時はそのまま返す。
        /// </summary>
        /// <param name="phrases">字句</param>
        /// <returns>スタートとエンド</returns>
        public static CodeRange GetRange(IList<IPhrase> phrases)
        {
            if (phrases == null)
                return CodeRange.Empty;

            // Makes two scans: forward for the first non-null phrase with a non-empty range, and
            // backward for the last one. The result runs from the first one's Start to the last
            // one's End. Example: [null, A(3..5), B(6..9), null] gives 3..9. Ranges in between are
            // not consulted, so the phrases must be in source order. If no phrase has a range,
            // both stay CodeRange.Empty and the result is built from Empty's own Start and End.
            CodeRange first = CodeRange.Empty;
            CodeRange end = CodeRange.Empty;
            foreach (IPhrase element in phrases)
            {
                if (element != null)
                {
                    CodeRange current = element.Range;
                    if (current != CodeRange.Empty)
                    {
                        first = current;
                        break;
                    }
                }
            }

            for (int i = phrases.Count - 1; i > -1; i--)
            {
                IPhrase element = phrases[i];
                if (element != null)
                {
                    CodeRange current = element.Range;
                    if (current != CodeRange.Empty)
                    {
                        end = current;
                        break;
                    }
                }
            }

            CodePosition start = first.Start;
            CodePosition end2 = end.End;
            return new CodeRange(start, end2);
        }

        #endregion

        #region ToString

        /// <summary>
        /// 全ての字句を繋げた文字列を作成する。
        /// </summary>
        /// <param name="phrases">ジェネリックコレクション</param>
        /// <returns>文字列</returns>
        public static string ToString(params IPhrase[] phrases)
        {
            // Null gives the empty string. A single non-null phrase returns its Text directly
            // without a builder, and anything else goes to the collection overload.
            if (phrases == null)
                return Strings.Common.EmptyStr;
            if (phrases.Length == 1 && phrases[0] != null)
                return phrases[0].Text;
            return ToString((ICollection<IPhrase>)phrases);
        }

        /// <summary>
        /// 全ての字句を繋げた文字列を作成する。
        /// </summary>
        /// <param name="phrases">ジェネリックコレクション</param>
        /// <returns>文字列</returns>
        public static string ToString(ICollection<IPhrase> phrases)
        {
            // Concatenates the Text of every non-null phrase with no separator, so whitespace
            // phrases contribute their own text.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (IPhrase phrase in phrases)
            {
                if (phrase != null)
                {
                    builder.Append(phrase.Text);
                }
            }
            return builder.ToString();
        }
        #endregion

        /// <summary>
        /// 全ての字句を全出し
        /// </summary>
        internal static string PhrasesToString(ICollection<IPhrase> phrases)
        {
            // Each non-null phrase gives its Text followed immediately by its PhraseType name.
            // Entries are separated by Strings.Common.WriteLine, placed only between entries and
            // not after the last.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (IPhrase phrase in phrases)
            {
                if (phrase != null)
                {
                    if (builder.Length > 0)
                        builder.Append(Strings.Common.WriteLine);
                    builder.Append(phrase.Text);
                    builder.Append(phrase.PhraseType);
                }
            }
            return builder.ToString();
        }


        /// <summary>
        /// Works in two passes. The first counts phrases that are not comments, spaces, indents or
        /// line breaks, so the result array can be sized exactly; the second copies them in order.
        /// Null entries are not layout phrases and are kept. Zero survivors give null, one gives
        /// that phrase itself, and more go to CreatePhrase. Example: [space, A, newline, B] yields
        /// CreatePhrase([A, B]).
        /// </summary>
        internal static IPhrase CreateActualPhrase(ICollection<IPhrase> phrases)
        {
            int count = 0;
            foreach (var phrase in phrases)
            {
                if (!IsWhiteSpaceNewLine(phrase))
                    count++;
            }
            IPhrase[] result = new IPhrase[count];
            count = 0;
            foreach (var phrase in phrases)
            {
                if (!IsWhiteSpaceNewLine(phrase))
                    result[count++] = phrase;
            }

            if (result.Length == 0)
                return null;
            if (result.Length == 1)
                return result[0];
            return CreatePhrase(result);
        }

        internal static ICodeElement FindElementFromPosition(IPositionComparer comp, params IPhrase[] phrases)
        {
            // Takes the first non-null phrase the comparer hits. If that phrase is an
            // ICodeElementContainer, its own lookup replaces the result. The search therefore
            // descends to the innermost element, and it can yield null when the container finds
            // nothing inside.
            ICodeElement result = null;
            for (int i = 0; i < phrases.Length; i++)
            {
                IPhrase phrase = phrases[i];
                if (phrase == null) continue;
                if (comp.HitTest(phrase))
                {
                    result = phrase;
                    break;
                }
            }
            if (result != null)
            {
                if (result is ICodeElementContainer)
                    result = (result as ICodeElementContainer).GetElementFromPosition(comp);
            }
            return result;
        }

        /// <summary>
        /// Zero phrases give null and one gives that phrase unchanged. Otherwise all phrases, nulls
        /// included, are copied in order. If any is an ISymbolToken or IExpressionPhrase, the copy
        /// is wrapped in a ParseErrorPhrase; else the pieces merge into one 未知語字句 whose text and
        /// range come from ToString and GetRange. Example: two plain word tokens become one 未知語字句,
        /// and a word followed by a symbol becomes a ParseErrorPhrase.
        /// </summary>
        internal static IPhrase CreatePhrase(ICollection<IPhrase> phrases)
        {
            if (phrases.Count == 0)
                return null;
            if (phrases.Count == 1)
            {
                // The single element of a collection that has no indexer is read through
                // enumeration.
                foreach (var item in phrases)
                {
                    return item;
                }
                return null;
            }
            IPhrase[] array = new IPhrase[phrases.Count];
            int i = 0;
            bool flag = false;
            foreach (var item in phrases)
            {
                if (!flag)
                {
                    if (item is ISymbolToken || item is IExpressionPhrase)
                        flag = true;
                }
                array[i++] = item;
            }
            if (flag)
            {
                return new ParseErrorPhrase(Strings.Properties.GetPhraseErrorInstance, Strings.Properties.GetPhraseErrorReason, array);
            }
            else
            {
                未知語字句 state = new 未知語字句(PPhrase.ToString(array), PPhrase.GetRange(array));
                return state;
            }
        }

        /// <summary>
        /// Makes the same decision as the collection overload, but for arrays, and uses
        /// Strings.Properties.CreatePhraseErrorInstance as the error instance text.
        /// </summary>
        internal static IPhrase CreatePhrase(IPhrase[] array)
        {
            if (array.Length == 0)
                return null;
            if (array.Length == 1)
                return array[0];
            var resultArray = new IPhrase[array.Length];
            int i = 0;
            bool flag = false;
            foreach (var item in array)
            {
                if (!flag)
                {
                    if (item is ISymbolToken || item is IExpressionPhrase)
                        flag = true;
                }
                resultArray[i++] = item;
            }
            if (flag)
            {
                return new ParseErrorPhrase(Strings.Properties.CreatePhraseErrorInstance, Strings.Properties.GetPhraseErrorReason, resultArray);
            }
            else
            {
                未知語字句 state = new 未知語字句(PPhrase.ToString(array), PPhrase.GetRange(array));
                return state;
            }
        }

        internal static bool FindElementFromPosition(IStatement statement, IPositionComparer comp)
        {
            // A statement container counts as hit when it finds an element at the position; any
            // other statement is tested directly with HitTest.
            if (statement is IStatementContainer)
            {
                return (statement as IStatementContainer).GetElementFromPosition(comp) != null;
            }
            else
            {
                return comp.HitTest(statement);
            }
        }

        internal static bool FindElementFromPosition(IPhrase[] array, IPositionComparer comp)
        {
            // Returns true as soon as any element is hit; a null array gives false.
            if (array == null) return false;

            for (int i = 0; i < array.Length; i++)
            {
                if (comp.HitTest(array[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unwraps to the phrase that carries meaning. After the enclosures are removed, an unknown
        /// token is replaced by its ActualPhrase when it has one; otherwise the phrase comes back
        /// as it is.
        /// </summary>
        public static IPhrase GetActual(IPhrase phrase)
        {
            // Nested enclosures are unwrapped one level at a time, and an empty enclosure gives
            // null. A 文字列定数句 counts as an enclosure (IsSuitable) but is not a 囲い句: it is its
            // own actual phrase.
            while (囲い句.IsSuitable(phrase) && phrase is 囲い句)
            {
                phrase = (phrase as 囲い句).ActualPhrase;
                if (phrase == null) return null;
            }
            if (phrase is IUnknownToken)
            {
                IUnknownToken temp = phrase as IUnknownToken;
                if (temp.ActualPhrase != null)
                    phrase = temp.ActualPhrase;
            }
            return phrase;
        }

        public static void Replace(IPhrase[] phrases, IPhrase oldPhrase, IPhrase newPhrase)
        {
            // Comparisons are by reference; replacing a phrase with itself does nothing.
            if (oldPhrase == newPhrase) return;

            for (int i = 0; i < phrases.Length; i++)
            {
                IPhrase phrase = phrases[i];
                // The order of the branches matters. A direct match replaces the slot, and a
                // ProcedureCallExpression whose Expression is the old phrase is replaced as a
                // whole. Refactorable elements replace inside themselves, and other containers are
                // searched recursively through their Phrases array. Writes go into the array
                // passed in, so a change is seen only where that array is the one its owner keeps.
                if (phrase == oldPhrase)
                {
                    phrases[i] = newPhrase;
                }
                else if (phrase is ProcedureCallExpression && (phrase as ProcedureCallExpression).Expression == oldPhrase)
                {
                    phrases[i] = newPhrase;
                }
                else if (phrase is IRefactorableElement)
                {
                    (phrase as IRefactorableElement).Replace(oldPhrase, newPhrase);
                }
                else if (phrase is IPhraseContainer)
                {
                    PPhrase.Replace((phrase as IPhraseContainer).Phrases, oldPhrase, newPhrase);
                }
            }
        }

        public static bool IsWhiteSpace(ICodeElement token)
        {
            // Comments, spaces and single-line comments count as whitespace here. Indents and line
            // breaks do not, unlike in IsWhiteSpaceNewLine.
            return IsWhiteSpace(token.PhraseType);
        }

        public static bool IsWhiteSpace(PhraseTypes phraseType)
        {
            switch (phraseType)
            {
                case PhraseTypes.コメント字句:
                case PhraseTypes.空白字句:
                case PhraseTypes.一行コメント字句:
                    {
                        return true;
                    }
                default:
                    return false;
            }
        }

        public static bool IsWhiteSpaceNewLine(ICodeElement token)
        {
            // Null is not a layout phrase, so callers that filter with this method keep null
            // entries.
            if (token == null) return false;
            switch (token.PhraseType)
            {
                case PhraseTypes.コメント字句:
                case PhraseTypes.空白字句:
                case PhraseTypes.インデント空白:
                case PhraseTypes.改行字句:
                case PhraseTypes.一行コメント字句:
                    {
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Cache from runtime type to the phrase kind declared by its TokenKindAttribute, shared by
        /// all callers and never cleared.
        /// </summary>
        private static readonly Dictionary<Type, PhraseTypes> g_ttype = new Dictionary<Type, PhraseTypes>();

        internal static PhraseTypes GetPhraseType(Type t)
        {
            PhraseTypes pt;
            // On a miss the attribute is looked up including inherited ones. Types without it map
            // to PhraseTypes.なし, and that result is cached too, so each type is examined only
            // once.
            if (!g_ttype.TryGetValue(t, out pt))
            {
                var ptattr = (TokenKindAttribute)Attribute.GetCustomAttribute(t, typeof(TokenKindAttribute), true);
                if (ptattr != null)
                    pt = ptattr.PhraseType;
                else
                {
                    pt = PhraseTypes.なし;
                }
                g_ttype[t] = pt;
            }
            return pt;
        }
    }
}
