/*
 * Turns the run at the cursor into one token: a blank token when the run is only whitespace,
 * otherwise a string fragment. Accepts takes the run's length from cursor.UnknownLength, not from
 * IndexOfOperand, and always sets a token and returns true.
 */
namespace Rules
{
    using System;
    using Landero.Model;
    using Landero.Model.Phrase;
    using App.Delegates;

    internal sealed partial class StringFragmentRule : IOperandMatcher
    {
        internal static StringFragmentRule Instance = new StringFragmentRule();

        /// <summary>
        /// True when the requested type is the string fragment type or one of its base types or
        /// interfaces.
        /// </summary>
        public bool CanAccept(ParseCursor cursor, Type type)
        {
            return type.IsAssignableFrom(typeof(文字列字句片));
        }

        /// <summary>
        /// Same as UnknownTokenRule, except that non-blank text becomes a string fragment.
        /// </summary>
        public bool Accepts(ParseCursor cursor)
        {
            string text = cursor.Source.Substring(cursor.Position(), cursor.UnknownLength());
            Token token;
            // An empty run also trims to length 0, so it becomes a blank token.
            if (text.Trim().Length == 0)
            {
                token = new 空白字句(text);
            }
            else
            {
                token = new 文字列字句片(text);
            }
            cursor.SetCurrentToken(token);
            return true;
        }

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
            ParseCursor.SkipToBoundary(text, ref end);
            // Measured from index, so text already at a boundary gives 0.
            return end - index;
        }
    }
}
