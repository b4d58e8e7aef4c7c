using System;

using Landero.Parser;

namespace Landero.Model
{
    /// <summary>
    /// Number literal keeping its source text; the parsed value lives in the generic subclass.
    /// </summary>
    public abstract class 数値字句 : Token, IConstantPhrase
    {
        /// <summary>
        /// The literal as written, including any sign when built through CreateSigned.
        /// </summary>
        private string values;

        /// <summary>
        /// TryGetInteger relies on this conversion for every stored numeric type.
        /// </summary>
        public abstract double ToDouble();

        /// <summary>
        /// Internal, so only code in this assembly can derive from this class.
        /// </summary>
        internal 数値字句(string text)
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
        /// <summary>
        /// 句が整数の値を持つ数値字句なら、その値を取得します。
        /// </summary>
        internal static bool TryGetInteger(IPhrase phrase, out int value)
        {
            数値字句 number = phrase as 数値字句;
            if (number != null)
            {
                // Going through double covers every stored type. For example, 3.0 gives 3 and
                // true, 2.5 fails the Floor test, 3e10 fails the range test, and NaN fails because
                // it never equals itself.
                double d = number.ToDouble();
                if (d == Math.Floor(d) && d >= int.MinValue && d <= int.MaxValue)
                {
                    value = (int)d;
                    return true;
                }
            }
            // A phrase that is not a number token also lands here with value 0.
            value = 0;
            return false;
        }

        internal static 数値字句 Create(ValueType value, string text)
        {
            // The tests run in the order int, long, short, float, double, decimal, and a boxed
            // value matches exactly one of them; a boxed 7L gives 数値字句<long>. The text is stored
            // as given, without checking it against the value.
            if (value is int)
            {
                return new 数値字句<int>((int)value, text);
            }

            if (value is long)
            {
                return new 数値字句<long>((long)value, text);
            }

            if (value is short)
            {
                return new 数値字句<short>((short)value, text);
            }

            if (value is float)
            {
                return new 数値字句<float>((float)value, text);
            }

            if (value is double)
            {
                return new 数値字句<double>((double)value, text);
            }

            if (value is decimal)
            {
                return new 数値字句<decimal>((decimal)value, text);
            }

            return null;
        }

        /// <summary>
        /// 符号と数値を一つの数値字句にまとめます。text は符号を含めた書かれたとおりの文字列で、
        /// 先頭が負の符号 (減算の記号) なら値を負にします。
        /// </summary>
        internal static 数値字句 CreateSigned(数値字句 number, string text)
        {
            // Leading whitespace is skipped only to find the sign; the new token stores the
            // untrimmed text.
            string trimmed = text.TrimStart();
            // An empty or whitespace-only text, or one whose first visible character is not a
            // minus character, leaves negative false and the value unchanged.
            bool negative = trimmed.Length > 0 && App.Delegates.CharacterTables.MinusChars.IndexOf(trimmed[0]) >= 0;
            if (number is 数値字句<int>)
            {
                int v = ((数値字句<int>)number).NumberValue;
                // Negating an int stays int, so Create picks 数値字句<int> again. For example, value 5
                // with text "-5" yields a new token of value -5 and text "-5", and the input token
                // is left as it was.
                return Create(negative ? -v : v, text);
            }
            if (number is 数値字句<long>)
            {
                long v = ((数値字句<long>)number).NumberValue;
                return Create(negative ? -v : v, text);
            }
            if (number is 数値字句<short>)
            {
                short v = ((数値字句<short>)number).NumberValue;
                // Negation promotes short to int, so the cast keeps both branches short and Create
                // picks 数値字句<short>.
                return Create(negative ? (short)-v : v, text);
            }
            if (number is 数値字句<float>)
            {
                float v = ((数値字句<float>)number).NumberValue;
                return Create(negative ? -v : v, text);
            }
            if (number is 数値字句<double>)
            {
                double v = ((数値字句<double>)number).NumberValue;
                return Create(negative ? -v : v, text);
            }
            if (number is 数値字句<decimal>)
            {
                decimal v = ((数値字句<decimal>)number).NumberValue;
                return Create(negative ? -v : v, text);
            }
            // A null number or any other subclass reaches here and gets null.
            return null;
        }
    }
}
