/*
 * Parses numbers written in ASCII or full-width characters. Every public method first passes the
 * text through Narrow, then calls the framework parser with the invariant culture, so a comma is
 * always a thousands separator and a point the decimal mark. The Try methods return false where
 * the others throw.
 */
using System;
using System.Globalization;
using System.Text;

namespace Landero
{
	/// <summary>
	/// Numbers written as text. Full-width digits, signs, points and commas are read as their
	/// half-width forms.
	/// </summary>
	public static class StringNumber
	{
		public static bool IsNumeric(string value)
		{
			double result;
			return TryToDouble(value, out result);
		}

		public static int ToInt(string value)
		{
			// Goes through double, so "２．５" parses as 2.5 and Convert.ToInt32 rounds half to even,
			// giving 2, while "3.5" gives 4; values outside the int range throw.
			return Convert.ToInt32(ToDouble(value));
		}

		public static long ToLong(string value)
		{
			return long.Parse(Narrow(value), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		}

		public static double ToDouble(string value)
		{
			return double.Parse(Narrow(value), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		}

		public static bool TryToInt(string value, out int result)
		{
			return int.TryParse(Narrow(value), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
		}

		public static bool TryToLong(string value, out long result)
		{
			return long.TryParse(Narrow(value), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
		}

		public static bool TryToDouble(string value, out double result)
		{
			return double.TryParse(Narrow(value), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
		}

		public static bool TryToDecimal(string value, out decimal result)
		{
			return decimal.TryParse(Narrow(value), NumberStyles.Number, CultureInfo.InvariantCulture, out result);
		}

		private static string Narrow(string value)
		{
			// Null passes through unchanged, so the Parse methods throw for it and the Try methods
			// return false.
			if (value == null) return null;
			var sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				// Full-width forms sit 0xFEE0 above their ASCII forms, so '１' (U+FF11) becomes '1'
				// and '－' becomes '-'.
				if (c >= '０' && c <= '９' || c == '－' || c == '＋' || c == '．' || c == '，') sb.Append((char)(c - 0xFEE0));
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
