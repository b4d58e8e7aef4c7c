/*
 * Turns a newline or a one-line comment at the current position into a token. Newline entries from
 * Words.改行 are tried before comment prefixes from Words.一行注釈. A comment runs up to, but not
 * including, the next newline or the end of the text. IndexOfOperand measures the same span on a
 * plain string without setting a token. The class holds no state, so one shared Instance serves
 * every caller.
 */
using System;

using Landero;
using Landero.Model;
using App.Delegates;

namespace Rules
{
    /// <summary>
    /// 改行と一行注釈を字句にします。一行注釈は注釈の記号から行末 (改行の前) までです。
    /// </summary>
    internal sealed class WhitespaceRules : IOperandMatcher
    {
        private WhitespaceRules()
        {
        }

        public bool CanAccept(ParseCursor cursor, Type type)
        {
            // Either token type qualifies, so a request for a shared base type is also accepted.
            return type.IsAssignableFrom(typeof(改行字句)) || type.IsAssignableFrom(typeof(InlineRemarkToken));
        }

        public bool Accepts(ParseCursor cursor)
        {
            string source = cursor.Source;
            int position = cursor.Position();
            string newLine = StartsWithAny(Words.改行, source, position);
            if (newLine != null)
            {
                cursor.SetCurrentToken(改行字句.Create(newLine));
                return true;
            }
            string prefix = StartsWithAny(Words.一行注釈, source, position);
            if (prefix == null)
            {
                return false;
            }
            // With a 2-character prefix at position 10 and the line ending at 18, the body starts
            // at 12 and is 6 characters long.
            int start = position + prefix.Length;
            cursor.SetCurrentToken(new InlineRemarkToken(prefix, source.Substring(start, LineEnd(source, start) - start)));
            return true;
        }

        /// <summary>
        /// The requested type is ignored, and a match sets the current token as a side effect.
        /// </summary>
        public bool CanAcceptAs(ParseCursor cursor, Type type)
        {
            return Accepts(cursor);
        }

        /// <summary>
        /// 改行ならその長さ、一行注釈なら行末までの長さ、どちらでもなければ 0 を返します。
        /// </summary>
        public int IndexOfOperand(string text, int index, Type type)
        {
            string newLine = StartsWithAny(Words.改行, text, index);
            if (newLine != null)
            {
                return newLine.Length;
            }
            string prefix = StartsWithAny(Words.一行注釈, text, index);
            if (prefix == null)
            {
                return 0;
            }
            // The length counts the prefix: index 10, a 2-character prefix and a line end at 18
            // give 8.
            return LineEnd(text, index + prefix.Length) - index;
        }

        /// <summary>
        /// The entries are tried in table order, so "\r\n" is found before "\n".
        /// </summary>
        private static string StartsWithAny(string[] entries, string text, int index)
        {
            foreach (string entry in entries)
            {
                // The comparison is ordinal, so it is case-sensitive and ignores culture.
                if (string.CompareOrdinal(text, index, entry, 0, entry.Length) == 0)
                {
                    return entry;
                }
            }
            return null;
        }

        private static int LineEnd(string text, int index)
        {
            // The newline is not consumed, so the next Accepts call turns it into its own 改行字句.
            while (index < text.Length && StartsWithAny(Words.改行, text, index) == null)
            {
                index++;
            }
            return index;
        }

        internal static readonly WhitespaceRules Instance = new WhitespaceRules();
    }
}
