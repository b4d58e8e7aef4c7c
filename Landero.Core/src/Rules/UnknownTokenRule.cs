/*
 * Fallback rule for text no other rule takes. It measures the span up to the next boundary and
 * turns it into a whitespace token when it is blank, or an unknown-word token when it is not. The
 * shared Instance has no fields, so its calls are independent.
 */
namespace Rules
{
    using System;
    using Landero.Model;
    using App.Delegates;

    internal sealed partial class UnknownTokenRule : IOperandMatcher
    {
        internal static UnknownTokenRule Instance = new UnknownTokenRule();

        public bool CanAccept(ParseCursor cursor, Type type)
        {
            // Only the requested type is checked; the text at the cursor is not looked at.
            return type.IsAssignableFrom(typeof(未知語字句));
        }

        public bool Accepts(ParseCursor cursor)
        {
            Token token;
            // The length comes from the cursor's UnknownLength, not from IndexOfOperand.
            string text = cursor.Source.Substring(cursor.Position(), cursor.UnknownLength());
            // Text that is empty or blank after Trim becomes a 空白字句, so a zero-length span also
            // gives a whitespace token.
            if (text.Trim().Length == 0)
            {
                token = new 空白字句(text);
            }
            else
            {
                token = new 未知語字句(text);
            }
            cursor.SetCurrentToken(token);
            return true;
        }

        /// <summary>
        /// The type is ignored; this always builds a token and returns true.
        /// </summary>
        public bool CanAcceptAs(ParseCursor cursor, Type type)
        {
            return Accepts(cursor);
        }

        /// <summary>
        /// The text runs up to the next whitespace or line break.
        /// </summary>
        public int IndexOfOperand(string text, int index, Type type)
        {
            int end = index;
            // SkipToBoundary moves end forward, and the distance moved is the length returned;
            // when end does not move, 0 is returned.
            ParseCursor.SkipToBoundary(text, ref end);
            return end - index;
        }
    }
}
