/*
 * Compares and trims Japanese words while ignoring okurigana, the hiragana written after a word's
 * stem. TrimTrailingSymbols first checks a few fixed endings, then cuts the hiragana after the
 * last non-hiragana character. SameReadingChars accepts two words whose only differences are
 * hiragana past the first character or extra trailing hiragana. HasFixedSuffix is shared by both,
 * so words with those endings are never trimmed and only match each other. IsSpecialTerm
 * separately recognizes a small set of symbol and truth-value words.
 */
using System;
using Landero;

namespace App.Delegates
{
    /// <summary>
    /// 日本語の語の読みや送り仮名を扱う補助クラスです。
    /// </summary>
    internal class JapaneseTextHelper
    {
        /// <summary>
        /// Every check here treats the range 'ぁ' to 'ん' as hiragana; characters outside it, such as
        /// katakana or kanji, count as non-kana.
        /// </summary>
        internal const char HiraganaStart = 'ぁ';
        internal const char HiraganaEnd = 'ん';

        /// <summary>
        /// 記号や真偽値などの特別な語であるかどうかを判定します。
        /// </summary>
        internal static bool IsSpecialTerm(string text)
        {
            if (text == null)
                return false;
            // Only lengths 1 and 2 can match; the second character is tested before the
            // string-table lookup, and any other two-character text is rejected.
            switch (text.Length)
            {
                case 1:
                    switch (text[0])
                    {
                        case '×':
                        case '○':
                        case '◯':
                        case '偽':
                        case '真':
                            return true;
                    }
                    return false;
                case 2:
                    if (text[1] == 'フ')
                        return text == Resources.StringTable.GetString50();
                    if (text[1] == 'ン')
                        return text == Resources.StringTable.GetString49();
                    return false;
                default:
                    return false;
            }
        }

        private static bool HasFixedSuffix(string text)
        {
            return text.EndsWith(Resources.StringTable.GetString147())
                || text.EndsWith(Resources.StringTable.GetString148())
                || text.EndsWith(Landero.Words.である)
                || text.EndsWith(Resources.StringTable.GetString150());
        }

        /// <summary>
        /// 語の末尾の送り仮名を取り除きます。
        /// </summary>
        internal static string TrimTrailingSymbols(string text)
        {
            int length = text.Length;
            if (length == 0)
                return Resources.StringTable.GetString77();
            // Words with a fixed ending are returned whole, before any ending is dropped.
            if (HasFixedSuffix(text))
                return text;
            // If the outer ending matches but neither inner one does, control falls through to the
            // hiragana scan below.
            if (text.EndsWith(Resources.StringTable.GetString151()))
            {
                if (text.EndsWith(Resources.StringTable.GetString152()))
                    return DropLast(text, 2);
                if (text.EndsWith(Resources.StringTable.GetString153()))
                    return DropLast(text, 3);
            }
            else if (text.EndsWith(Resources.StringTable.GetString154()))
            {
                return DropLast(text, 4);
            }

            // end holds the index of the last character to keep. Hiragana at index 0, and hiragana
            // continuing an unbroken run from index 0, advance it; hiragana after any non-kana
            // character is skipped. For 書き込み end stops at 2, giving 書き込; for お茶を it stops at 1,
            // giving お茶; all-hiragana text is kept whole.
            int end = length;
            bool leadingKana = false;
            for (int i = 0; i < length; i++)
            {
                char ch = text[i];
                if (ch >= HiraganaStart && ch <= HiraganaEnd)
                {
                    if (i == 0)
                        leadingKana = true;
                    else if (!leadingKana)
                        continue;
                }
                else
                {
                    leadingKana = false;
                }
                end = i;
            }
            return text.Substring(0, end + 1);
        }

        /// <summary>
        /// 末尾から指定された文字数を取り除きます。
        /// </summary>
        internal static string DropLast(string text, int count)
        {
            // count must not exceed text.Length, otherwise Substring throws
            // ArgumentOutOfRangeException.
            return text.Substring(0, text.Length - count);
        }

        /// <summary>
        /// 送り仮名の違いを無視して二つの語が同じ読みかどうかを判定します。
        /// </summary>
        public static bool SameReading(string left, string right)
        {
            if (left == null)
                return false;
            return SameReadingChars(left.ToCharArray(), right);
        }

        /// <summary>
        /// 送り仮名の違いを無視して二つの語が同じ読みかどうかを判定します。
        /// </summary>
        public static bool SameReadingChars(char[] chars, string text)
        {
            int leftLength = chars.Length;
            int rightLength = text.Length;
            // An empty word never matches, even another empty word.
            if (leftLength == 0 || rightLength == 0)
                return false;

            // same starts as length equality; the loop below can only clear it, and the block
            // after the loop can set it again.
            bool same = leftLength == rightLength;
            // When either word starts with hiragana, any differing character fails the match.
            bool startsWithKana = (HiraganaStart <= chars[0] && chars[0] <= HiraganaEnd)
                || (HiraganaStart <= text[0] && text[0] <= HiraganaEnd);

            int i = 0;
            for (; i < leftLength && i < rightLength; i++)
            {
                char ch = text[i];
                if (chars[i] == ch)
                    continue;
                if (startsWithKana)
                {
                    same = false;
                    break;
                }
                // Otherwise a difference where both characters are hiragana past index 0 is
                // tolerated; any other difference passes only if NamingComparer.ToNarrowUpper maps
                // both characters to the same value.
                bool bothKana = HiraganaStart <= chars[i] && chars[i] <= HiraganaEnd
                    && HiraganaStart <= ch && ch <= HiraganaEnd;
                if (i == 0 || !bothKana)
                {
                    if (NamingComparer.ToNarrowUpper(chars[i]) != NamingComparer.ToNarrowUpper(ch))
                    {
                        same = false;
                        break;
                    }
                }
            }

            // Reached only when the loop ran to the end of the shorter word without a failing
            // break; the longer word's remaining characters must then all be hiragana. For 書き
            // against 書, index 1 holds き, so the words match.
            if (!same && !startsWithKana && (i >= leftLength || i >= rightLength))
            {
                same = true;
                while (same)
                {
                    if (i < leftLength)
                    {
                        if (chars[i] < HiraganaStart || chars[i] > HiraganaEnd)
                            same = false;
                    }
                    else if (i < rightLength)
                    {
                        if (text[i] < HiraganaStart || text[i] > HiraganaEnd)
                            same = false;
                    }
                    else
                    {
                        break;
                    }
                    i++;
                }
            }

            // If either word has a fixed ending, both must, so such a word never matches one
            // without it.
            if (same)
            {
                bool leftFixed = HasFixedSuffix(new string(chars));
                bool rightFixed = HasFixedSuffix(text);
                if (leftFixed || rightFixed)
                    same = leftFixed && rightFixed;
            }
            return same;
        }
    }
}
