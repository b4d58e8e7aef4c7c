/*
 * Reads decimal literals with an optional sign and an optional fractional part, in ASCII or
 * full-width digits. IndexOfOperand measures the span. Accepts builds the value in a decimal, then
 * picks the narrowest token type: float or double for fractions, and int or long for non-negative
 * whole numbers. Anything else becomes decimal. The value lives in a field of the shared Instance
 * and is reset on each call.
 */
namespace Rules
{
    using System;
    using Landero.Model;
    using App.Delegates;
    using Resources;

    internal sealed class DecimalNumberRule : IOperandMatcher
    {
        internal static DecimalNumberRule Instance = new DecimalNumberRule();

        private decimal value;

        public bool CanAccept(ParseCursor cursor, Type type)
        {
            return type.IsAssignableFrom(typeof(数値字句));
        }

        /// <summary>
        /// The first character may be a sign from one of two sets; only the second set negates.
        /// Full-width and ASCII digits are accepted, and a single separator from CharacterTables.PeriodChars may
        /// follow at least one character and switches to fractional digits.
        /// </summary>
        public bool Accepts(ParseCursor cursor)
        {
            string source = cursor.Source;
            int position = cursor.Position();
            bool isFraction = false;
            // scale is 1 for integer digits and shrinks tenfold for each fractional digit, so each
            // digit is added at its place value.
            decimal scale = decimal.One;
            int start = position;
            // digits counts integer digits upward and, after the separator, counts downward; the
            // token type for fractions is chosen from it.
            int digits = 0;
            value = default(decimal);
            bool negative = false;

            // source[position] is read before any length check, so the cursor must be on a
            // character of the source.
            if (CharacterTables.PlusChars.IndexOf(source[position]) != -1)
            {
                position++;
            }
            else if (CharacterTables.MinusChars.IndexOf(source[position]) != -1)
            {
                negative = true;
                position++;
            }

            for (; position < source.Length; position++)
            {
                char c = source[position];
                if ('０' <= c && c <= '９')
                {
                    if (digits < 28)
                    {
                        if (isFraction)
                            scale *= 0.1m;
                        else
                            value *= 10m;
                    }
                    value += (c - '０') * scale;
                }
                else if ('0' <= c && c <= '9')
                {
                    if (digits < 28)
                    {
                        if (isFraction)
                            scale *= 0.1m;
                        else
                            value *= 10m;
                    }
                    value += (c - '0') * scale;
                }
                else
                {
                    // A separator is taken only after at least one character has been consumed,
                    // and start is the position before the sign, so "-.5" reads a fraction while
                    // ".5" stops at once.
                    if (start >= position || CharacterTables.PeriodChars.IndexOf(c) <= -1)
                        break;
                    isFraction = true;
                    // The count restarts at the separator and the digits-- below runs for the
                    // separator too: 1.5 ends with digits at -2.
                    digits = 0;
                }

                if (isFraction)
                    digits--;
                else
                    digits++;
            }

            string text = source.Substring(cursor.Position(), position - cursor.Position());
            数値字句 token = null;
            // The magnitude is built positive and negated only at the end, so a sign is never
            // applied twice.
            if (negative)
            {
                value = decimal.Negate(value);
            }
            // digits counts down in the fraction: 3 places gives -3 and makes a float, 10 places
            // gives -10 and makes a double, and 16 or more places falls through to decimal. A float
            // is made only of a number it holds as written (123456.78 is a double: as a float it was 123456.8).
            if (isFraction)
            {
                // For 1.5, digits is -2 and the value survives a round trip through float, so a
                // float token is made; 0.1 also round-trips because decimal-to-float conversion
                // rounds.
                if (digits > -7 && (decimal)(float)value == value)
                    token = new 数値字句<float>((float)value, text);
                else if (digits > -16)
                    token = new 数値字句<double>((double)value, text);
            }
            else if (value < decimal.Zero)
            {
                token = new 数値字句<decimal>(value, text);
            }
            else if (value <= int.MaxValue)
            {
                token = new 数値字句<int>((int)value, text);
            }
            else if (value <= long.MaxValue)
            {
                token = new 数値字句<long>((long)value, text);
            }
            // This catches fractions with too many places for double and whole numbers above
            // long.MaxValue.
            if (token == null)
            {
                token = new 数値字句<decimal>(value, text);
            }
            cursor.SetCurrentToken(token);
            return true;
        }

        public bool CanAcceptAs(ParseCursor cursor, Type type)
        {
            return Accepts(cursor);
        }

        /// <summary>
        /// Counts a leading plus or minus sign, then digits and separator characters; a separator
        /// is counted only when it is not the first character.
        /// </summary>
        public int IndexOfOperand(string text, int index, Type type)
        {
            int position = index;
            int start = position;
            if (CharacterTables.PlusChars.IndexOf(text[position]) != -1
                || CharacterTables.MinusChars.IndexOf(text[position]) != -1)
            {
                position++;
            }
            for (; position < text.Length; position++)
            {
                char c = text[position];
                if ((c < '０' || c > '９')
                    && (c < '0' || c > '9')
                    && (start >= position || CharacterTables.PeriodChars.IndexOf(c) <= -1))
                {
                    break;
                }
            }
            return position - start;
        }
    }
}
