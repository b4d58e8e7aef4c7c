/*
 * Reads binary literals written as 0b or 0B in ASCII or full-width characters and turns them into
 * numeric tokens. IndexOfOperand checks the prefix and measures the literal's length. Accepts
 * builds the value and picks int, long or decimal by digit count, then sets the token on the
 * cursor. The value being built lives in a field of the single shared Instance and is reset at the
 * start of each Accepts call.
 */
namespace Rules
{
    using System;
    using Landero.Model;
    using App.Delegates;

    internal sealed class BinaryNumberRule : IOperandMatcher
    {
        internal static BinaryNumberRule Instance = new BinaryNumberRule();

        private decimal value;

        /// <summary>
        /// Only the requested type is checked; the text at the cursor is not looked at.
        /// </summary>
        public bool CanAccept(ParseCursor cursor, Type type)
        {
            return type.IsAssignableFrom(typeof(数値字句));
        }

        /// <summary>
        /// Does not check the prefix itself, so it expects the cursor to be at a literal that
        /// IsBinaryPrefix accepted; it returns true in every case.
        /// </summary>
        public bool Accepts(ParseCursor cursor)
        {
            string source = cursor.Source;
            int position = cursor.Position();
            int digits = 0;
            value = default(decimal);
            // Skips the 0b prefix. Past 96 digits, the most a decimal holds, the digits are consumed
            // but not added to the value.
            position += 2;

            for (; position < source.Length; position++)
            {
                char c = source[position];
                int digit;
                // Characters below 256 are checked against ASCII '0' and '1'; all others are
                // checked against the full-width digits, so a mix of the two widths is read as one
                // literal.
                if (c < 256)
                {
                    if (c < '0' || c > '1')
                        break;
                    digit = c - '0';
                }
                else
                {
                    if (c < '０' || c > '１')
                        break;
                    digit = c - '０';
                }
                if (digits < 96)
                {
                    value *= 2m;
                    value += digit;
                }
                digits++;
            }

            // The token text includes the prefix, so 0b101 keeps all five characters.
            string text = source.Substring(cursor.Position(), position - cursor.Position());
            数値字句 token;
            // Up to 31 digits fit in int and up to 63 in long. For example, 0b101 gives 5.
            if (digits < 32)
            {
                token = new 数値字句<int>((int)value, text);
            }
            else if (digits < 64)
            {
                token = new 数値字句<long>((long)value, text);
            }
            else
            {
                token = new 数値字句<decimal>(value, text);
            }
            cursor.SetCurrentToken(token);
            return true;
        }

        /// <summary>
        /// The type is ignored; this always reads the literal and returns true.
        /// </summary>
        public bool CanAcceptAs(ParseCursor cursor, Type type)
        {
            return Accepts(cursor);
        }

        /// <summary>
        /// Returns the literal's length including the prefix, or 0 when there is no prefix; for
        /// "0b101+1" at index 0 it returns 5.
        /// </summary>
        public int IndexOfOperand(string text, int index, Type type)
        {
            int position = index;
            if (!IsBinaryPrefix(text, position))
            {
                return 0;
            }
            int start = position;
            position += 2;
            for (; position < text.Length; position++)
            {
                char c = text[position];
                if ((c < '０' || c > '１') && (c < '0' || c > '1'))
                {
                    break;
                }
            }
            return position - start;
        }

        internal static bool IsBinaryPrefix(string text, int index)
        {
            // At least three characters must remain, so a bare "0b" at the end of the text is not
            // a prefix, but "0b" followed by any character is.
            if (text.Length - index < 3)
            {
                return false;
            }
            char c = text[index];
            if (c == '0' || c == '０')
            {
                c = text[index + 1];
                return c == 'B' || c == 'Ｂ' || c == 'b' || c == 'ｂ';
            }
            return false;
        }
    }
}
