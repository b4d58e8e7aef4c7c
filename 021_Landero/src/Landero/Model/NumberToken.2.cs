using System;

using Landero.Parser;

namespace Landero.Model
{
    /// <summary>
    /// Number literal keeping its source text; the parsed value lives in the generic subclass.
    /// </summary>
    public abstract class NumberToken : Token, Phrase.IConstantPhrase
    {
        private string values;

        public abstract double ToDouble();

        internal NumberToken(string text)
        {
            // Interned so repeated literals share one string instance.
            values = string.Intern(text);
        }

        public override string Text
        {
            get
            {
                return values;
            }
        }

        /// <summary>
        /// Wraps a boxed int, long, short, float, double or decimal; any other value type gives
        /// null, so callers must check.
        /// </summary>
        internal static NumberToken Create(ValueType value, string text)
        {
            if (value is int)
            {
                return new NumberToken<int>((int)value, text);
            }

            if (value is long)
            {
                return new NumberToken<long>((long)value, text);
            }

            if (value is short)
            {
                return new NumberToken<short>((short)value, text);
            }

            if (value is float)
            {
                return new NumberToken<float>((float)value, text);
            }

            if (value is double)
            {
                return new NumberToken<double>((double)value, text);
            }

            if (value is decimal)
            {
                return new NumberToken<decimal>((decimal)value, text);
            }

            return null;
        }
    }
}
