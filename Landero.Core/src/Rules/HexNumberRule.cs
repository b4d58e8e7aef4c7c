/*
 * Reads hexadecimal literals written as 0x or 0X in ASCII or full-width characters. IndexOfOperand
 * checks the prefix and measures the literal, including the prefix. Accepts builds the value in a
 * decimal field of the shared Instance, resetting it first. Unlike the binary rule, it picks int,
 * long or decimal by the value's range rather than by digit count. The token is then set on the
 * cursor.
 */
namespace Rules
{
    using System;
    using Landero.Model;
    using App.Delegates;

    internal sealed class HexNumberRule : IOperandMatcher
    {
        internal static HexNumberRule Instance = new HexNumberRule();

        private decimal value;

        public bool CanAccept(ParseCursor cursor, Type type)
        {
            return type.IsAssignableFrom(typeof(数値字句));
        }

        /// <summary>
        /// Expects the cursor at a literal whose prefix IsHexPrefix accepted, since the two prefix
        /// characters are skipped without being checked; the result is always true.
        /// </summary>
        public bool Accepts(ParseCursor cursor)
        {
            string source = cursor.Source;
            int position = cursor.Position();
            int digits = 0;
            value = default(decimal);
            position += 2;

            for (; position < source.Length; position++)
            {
                char c = source[position];
                int digit;
                // Below 256 only ASCII digits and letters A to F in either case count, so a
                // Latin-1 letter ends the literal; at 256 and above only the full-width forms
                // count.
                if (c < 256)
                {
                    if ('0' <= c && c <= '9')
                        digit = c - '0';
                    else if ('A' <= c && c <= 'F')
                        digit = c - 'A' + 10;
                    else if ('a' <= c && c <= 'f')
                        digit = c - 'a' + 10;
                    else
                        break;
                }
                else if ('０' <= c && c <= '９')
                    digit = c - '０';
                else if ('Ａ' <= c && c <= 'Ｆ')
                    digit = c - 'Ａ' + 10;
                else if ('ａ' <= c && c <= 'ｆ')
                    digit = c - 'ａ' + 10;
                else
                    break;
                // Once the value reaches 16 to the 23rd, one more digit would overflow the decimal,
                // so the digits are still consumed but no longer added to the value, and longer
                // literals keep a truncated value. Leading zeros do not count.
                if (value < 4951760157141521099596496896m)
                {
                    value *= 16m;
                    value += digit;
                }
                digits++;
            }

            string text = source.Substring(cursor.Position(), position - cursor.Position());
            数値字句 token;
            // The range checks decide the type: 0xFF gives 255 as an int, while 0x80000000 gives
            // 2147483648, which is above int.MaxValue and becomes a long.
            if (int.MinValue <= value && value <= int.MaxValue)
            {
                token = new 数値字句<int>((int)value, text);
            }
            else if (long.MinValue <= value && value <= long.MaxValue)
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
        /// Returns 0 without a prefix; otherwise returns the prefix plus the run of hex digits in
        /// either width, so "0xFF)" at index 0 gives 4.
        /// </summary>
        public int IndexOfOperand(string text, int index, Type type)
        {
            int position = index;
            if (!IsHexPrefix(text, position))
            {
                return 0;
            }
            int start = position;
            position += 2;
            for (; position < text.Length; position++)
            {
                char c = text[position];
                if ((c < '０' || c > '９')
                    && (c < '0' || c > '9')
                    && (c < 'Ａ' || c > 'Ｆ')
                    && (c < 'A' || c > 'F')
                    && (c < 'ａ' || c > 'ｆ')
                    && (c < 'a' || c > 'f'))
                {
                    break;
                }
            }
            return position - start;
        }

        internal static bool IsHexPrefix(string text, int index)
        {
            // At least three characters must remain after index, so "0x" at the very end of the
            // text is not taken as a prefix.
            if (text.Length - index < 3)
            {
                return false;
            }
            char c = text[index];
            if (c == '0' || c == '０')
            {
                c = text[index + 1];
                return c == 'X' || c == 'Ｘ' || c == 'x' || c == 'ｘ';
            }
            return false;
        }
    }
}
