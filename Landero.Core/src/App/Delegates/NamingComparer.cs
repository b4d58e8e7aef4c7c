/*
 * Compares identifier names while ignoring full-width versus half-width ASCII and letter case, and
 * turns kana readings into Hepburn romaji. Equals and GetHashCode both map each character through
 * ToNarrowUpper, so names that compare equal also hash equally. ToRoman looks each kana up in the
 * parallel Kana and Romans tables, trying a two-kana pair before a single kana, and carries a flag
 * from a small っ to the next syllable.
 */
using System;
using System.Collections.Generic;

namespace App.Delegates
{
    /// <summary>
    /// 識別名を、全角・半角の違いと英字の大文字・小文字の違いを無視して比べます。
    /// </summary>
    public sealed class NamingComparer : IEqualityComparer<string>
    {
        /// <summary>
        /// The constructor is private, so this is the one instance callers use.
        /// </summary>
        public static readonly NamingComparer Default = new NamingComparer();

        private NamingComparer()
        {
        }

        /// <summary>
        /// Full-width ASCII forms (！ to ～) become their half-width forms, then letters are
        /// upper-cased.
        /// </summary>
        internal static char ToNarrowUpper(char ch)
        {
            if ('！' <= ch && ch <= '～')
            {
                // Both ranges share one layout, so shifting by the offset maps, for example, Ａ to
                // A and ～ to ~.
                ch = (char)(ch - '！' + '!');
            }
            // Invariant casing keeps the result independent of the current culture, so ａ ends as
            // A.
            return char.ToUpperInvariant(ch);
        }

        /// <summary>
        /// かなの読みをローマ字 (ヘボン式) にします。かな以外の文字はそのまま残します。
        /// </summary>
        internal static string ToRoman(string reading)
        {
            if (reading == null)
            {
                return null;
            }
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            bool doubleNext = false;
            for (int i = 0; i < reading.Length; i++)
            {
                char ch = ToHiragana(reading[i]);
                // A small っ adds nothing itself; it only sets the flag, so a trailing っ vanishes
                // from the result.
                if (ch == 'っ')
                {
                    doubleNext = true;
                    continue;
                }
                string roman = null;
                // A small ゃ, ゅ or ょ joins the kana before it, as in きゃ → kya.
                if (i + 1 < reading.Length)
                {
                    // Tries a two-kana entry first, so きゃ gives kya, and then skips the small kana
                    // it consumed.
                    roman = RomanOf(ch.ToString() + ToHiragana(reading[i + 1]));
                    if (roman != null)
                    {
                        i++;
                    }
                }
                if (roman == null)
                {
                    roman = RomanOf(ch.ToString());
                }
                if (roman == null)
                {
                    // A long mark repeats the last letter written, so らー gives raa; at the very
                    // start it stays as ー.
                    if (ch == 'ー' && result.Length > 0)
                    {
                        roman = result[result.Length - 1].ToString();
                    }
                    else
                    {
                        // Appends the original character, so unknown kana keep their katakana
                        // form.
                        roman = reading[i].ToString();
                    }
                }
                if (doubleNext)
                {
                    // Doubles the syllable's first letter, except that ch takes t: っか gives kka,
                    // and っち gives tchi.
                    result.Append(roman.StartsWith("ch") ? 't' : roman[0]);
                    doubleNext = false;
                }
                result.Append(roman);
            }
            return result.ToString();
        }

        private static char ToHiragana(char ch)
        {
            // Katakana from ァ to ヶ shift onto hiragana, so one table serves both scripts.
            return ('ァ' <= ch && ch <= 'ヶ') ? (char)(ch - 'ァ' + 'ぁ') : ch;
        }

        private static string RomanOf(string kana)
        {
            // Kana and Romans are matched by index, so both arrays must keep the same order and
            // length.
            int index = Array.IndexOf(Kana, kana);
            return index < 0 ? null : Romans[index];
        }

        private static readonly string[] Kana = {
            "きゃ", "きゅ", "きょ", "しゃ", "しゅ", "しょ", "ちゃ", "ちゅ", "ちょ", "にゃ", "にゅ", "にょ", "ひゃ", "ひゅ", "ひょ", "みゃ", "みゅ", "みょ",
            "りゃ", "りゅ", "りょ", "ぎゃ", "ぎゅ", "ぎょ", "じゃ", "じゅ", "じょ", "びゃ", "びゅ", "びょ", "ぴゃ", "ぴゅ", "ぴょ",
            "あ", "い", "う", "え", "お", "か", "き", "く", "け", "こ", "さ", "し", "す", "せ", "そ", "た", "ち", "つ", "て", "と",
            "な", "に", "ぬ", "ね", "の", "は", "ひ", "ふ", "へ", "ほ", "ま", "み", "む", "め", "も", "や", "ゆ", "よ",
            "ら", "り", "る", "れ", "ろ", "わ", "ゐ", "ゑ", "を", "ん", "が", "ぎ", "ぐ", "げ", "ご", "ざ", "じ", "ず", "ぜ", "ぞ",
            "だ", "ぢ", "づ", "で", "ど", "ば", "び", "ぶ", "べ", "ぼ", "ぱ", "ぴ", "ぷ", "ぺ", "ぽ", "ぁ", "ぃ", "ぅ", "ぇ", "ぉ", "ゔ",
        };

        private static readonly string[] Romans = {
            "kya", "kyu", "kyo", "sha", "shu", "sho", "cha", "chu", "cho", "nya", "nyu", "nyo", "hya", "hyu", "hyo", "mya", "myu", "myo",
            "rya", "ryu", "ryo", "gya", "gyu", "gyo", "ja", "ju", "jo", "bya", "byu", "byo", "pya", "pyu", "pyo",
            "a", "i", "u", "e", "o", "ka", "ki", "ku", "ke", "ko", "sa", "shi", "su", "se", "so", "ta", "chi", "tsu", "te", "to",
            "na", "ni", "nu", "ne", "no", "ha", "hi", "fu", "he", "ho", "ma", "mi", "mu", "me", "mo", "ya", "yu", "yo",
            "ra", "ri", "ru", "re", "ro", "wa", "i", "e", "o", "n", "ga", "gi", "gu", "ge", "go", "za", "ji", "zu", "ze", "zo",
            "da", "ji", "zu", "de", "do", "ba", "bi", "bu", "be", "bo", "pa", "pi", "pu", "pe", "po", "a", "i", "u", "e", "o", "vu",
        };

        public bool Equals(string x, string y)
        {
            // Null equals only null; otherwise the lengths must match, because each character maps
            // to exactly one character.
            if (x == null || y == null)
            {
                return x == y;
            }
            if (x.Length != y.Length)
            {
                return false;
            }
            for (int i = 0; i < x.Length; i++)
            {
                if (ToNarrowUpper(x[i]) != ToNarrowUpper(y[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public int GetHashCode(string text)
        {
            int hash = 0;
            foreach (char ch in text)
            {
                // Hashes the same mapped characters that Equals compares, so ＡＢ and ab share a
                // hash.
                hash = hash * 31 + ToNarrowUpper(ch);
            }
            return hash;
        }
    }
}
