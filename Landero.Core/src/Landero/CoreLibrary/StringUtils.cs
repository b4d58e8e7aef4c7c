/*
 * Converts and tests Japanese text. StringConvert picks one of four conversions. The width
 * conversions share WideKana, which holds the full-width katakana at the same offsets as the
 * half-width block: a half-width code minus HalfKanaFirst indexes its full-width form, and IndexOf
 * in the table gives the reverse. A voiced or semi-voiced kana is one full-width character but two
 * half-width ones, so it is joined on the way in and split on the way out. Every test returns
 * false for null or empty text.
 */
using System;
using System.Text;

namespace Landero
{
	/// <summary>
	/// Text helpers of the string classes: width and kana conversion, character-class tests and
	/// counting.
	/// </summary>
	public static class StringUtils
	{
		/// <summary>How StringConvert changes the text.</summary>
		public enum StrConvType
		{
			全角,
			半角,
			カタカナ,
			ひらがな
		}

		// Full-width forms of the half-width katakana block U+FF61..U+FF9F, in code order.
		private const string WideKana = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";
		private const char HalfKanaFirst = '\uFF61';
		private const char HalfVoiced = '\uFF9E';
		private const char HalfSemiVoiced = '\uFF9F';

		public static string StringConvert(string value, StrConvType type)
		{
			// Null and empty text come back unchanged; any value other than the first three,
			// including ひらがな, turns katakana into hiragana.
			if (string.IsNullOrEmpty(value)) return value;
			switch (type)
			{
				case StrConvType.全角:
					return ToWide(value);
				case StrConvType.半角:
					return ToNarrow(value);
				case StrConvType.カタカナ:
					return HiraganaToKatakana(value);
				default:
					return KatakanaToHiragana(value);
			}
		}

		/// <summary>Half-width katakana become full-width; voiced marks join the kana before them.</summary>
		public static string HalfKanaToWideKana(string value)
		{
			if (string.IsNullOrEmpty(value)) return value;
			var sb = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (c < HalfKanaFirst || c > HalfSemiVoiced)
				{
					sb.Append(c);
					continue;
				}
				// ｶ is U+FF76, 21 places after HalfKanaFirst, so WideKana[21] is カ; a following ﾞ
				// makes it ガ, one code above, and ﾊﾟ gives ハ + 2 = パ. The mark is then consumed by
				// i++.
				char wide = WideKana[c - HalfKanaFirst];
				char next = i + 1 < value.Length ? value[i + 1] : '\0';
				if (next == HalfVoiced && CanVoice(wide))
				{
					// The code after ウ is another kana, not ヴ, so ヴ is chosen by name.
					wide = wide == 'ウ' ? 'ヴ' : (char)(wide + 1);
					i++;
				}
				else if (next == HalfSemiVoiced && IsHaRow(wide))
				{
					wide = (char)(wide + 2);
					i++;
				}
				sb.Append(wide);
			}
			return sb.ToString();
		}

		/// <summary>Half-width katakana and hiragana become full-width katakana.</summary>
		public static string ConvertToWideKatakana(string value)
		{
			// Half-width kana are widened first, because HiraganaToKatakana only shifts the
			// full-width hiragana block.
			return HiraganaToKatakana(HalfKanaToWideKana(value));
		}

		public static bool IsHiragana(string value)
		{
			return All(value, c => c >= '\u3041' && c <= '\u309F' || c == 'ー');
		}

		public static bool IsKatakana(string value)
		{
			return All(value, c => c >= '\u30A1' && c <= '\u30FF' || c >= '\uFF66' && c <= HalfSemiVoiced);
		}

		/// <summary>Symbols and spaces count as half-width too.</summary>
		public static bool IsHalfWidth(string value)
		{
			return All(value, IsNarrowChar);
		}

		/// <summary>Half-width characters and symbols do not count as full-width.</summary>
		public static bool IsFullWidth(string value)
		{
			return All(value, c => !IsNarrowChar(c) && char.IsLetterOrDigit(c));
		}

		public static bool IsAlphabet(string value)
		{
			return All(value, c => c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= 'ａ' && c <= 'ｚ' || c >= 'Ａ' && c <= 'Ｚ');
		}

		/// <summary>Counts the places where keyword stands in value, without overlap.</summary>
		public static int HowMany(string value, string keyword)
		{
			if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(keyword)) return 0;
			int count = 0;
			int index = value.IndexOf(keyword, StringComparison.Ordinal);
			while (index >= 0)
			{
				count++;
				// Searching resumes after the whole match, so "aaaa" holds "aa" twice, not three
				// times.
				index = value.IndexOf(keyword, index + keyword.Length, StringComparison.Ordinal);
			}
			return count;
		}

		/// <summary>The number of lines; CR LF, CR and LF each end a line.</summary>
		public static int HowManyLines(string value)
		{
			if (string.IsNullOrEmpty(value)) return 0;
			// CR LF is merged first so it is not counted as two breaks; a trailing break adds an
			// empty line, so "a\n" gives 2.
			return value.Replace("\r\n", "\n").Split('\n', '\r').Length;
		}

		/// <summary>Splits comma-separated text and trims each part.</summary>
		public static string[] SplitComma(string value)
		{
			if (value == null) return new string[0];
			string[] parts = value.Split(',');
			for (int i = 0; i < parts.Length; i++)
			{
				parts[i] = parts[i].Trim();
			}
			return parts;
		}

		private static bool All(string value, Func<char, bool> test)
		{
			if (string.IsNullOrEmpty(value)) return false;
			foreach (char c in value)
			{
				if (!test(c)) return false;
			}
			return true;
		}

		private static bool IsNarrowChar(char c)
		{
			// Everything up to '~' counts as narrow, including control characters and space, and
			// so does the half-width kana block.
			return c <= '\u007E' || c >= HalfKanaFirst && c <= HalfSemiVoiced;
		}

		private static bool CanVoice(char c)
		{
			return "カキクケコサシスセソタチツテトハヒフヘホウ".IndexOf(c) >= 0;
		}

		private static bool IsHaRow(char c)
		{
			return c == 'ハ' || c == 'ヒ' || c == 'フ' || c == 'ヘ' || c == 'ホ';
		}

		private static string ToWide(string value)
		{
			var sb = new StringBuilder(value.Length);
			foreach (char c in HalfKanaToWideKana(value))
			{
				// Runs after half-width kana are widened; space becomes the ideographic space, and
				// '!'..'~' move up 0xFEE0 to their full-width forms.
				if (c == ' ') sb.Append('\u3000');
				else if (c >= '!' && c <= '~') sb.Append((char)(c + 0xFEE0));
				else sb.Append(c);
			}
			return sb.ToString();
		}

		private static string ToNarrow(string value)
		{
			var sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (c == '\u3000') { sb.Append(' '); continue; }
				if (c >= '！' && c <= '～') { sb.Append((char)(c - 0xFEE0)); continue; }
				int index = WideKana.IndexOf(c);
				if (index >= 0) { sb.Append((char)(HalfKanaFirst + index)); continue; }
				if (c == 'ヴ') { sb.Append('ｳ').Append(HalfVoiced); continue; }
				// A voiced kana sits one code above its plain form, so ガ - 1 = カ is found in the
				// table and written as ｶﾞ; the semi-voiced check below uses two codes, as in パ - 2
				// = ハ.
				index = WideKana.IndexOf((char)(c - 1));
				if (index >= 0 && CanVoice((char)(c - 1)))
				{
					sb.Append((char)(HalfKanaFirst + index)).Append(HalfVoiced);
					continue;
				}
				index = WideKana.IndexOf((char)(c - 2));
				if (index >= 0 && IsHaRow((char)(c - 2)))
				{
					sb.Append((char)(HalfKanaFirst + index)).Append(HalfSemiVoiced);
					continue;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		private static string HiraganaToKatakana(string value)
		{
			if (string.IsNullOrEmpty(value)) return value;
			var chars = value.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				// Hiragana ぁ..ゖ lie 0x60 below their katakana, so あ (U+3042) becomes ア (U+30A2); ー
				// and characters outside the range stay.
				if (chars[i] >= '\u3041' && chars[i] <= '\u3096') chars[i] = (char)(chars[i] + 0x60);
			}
			return new string(chars);
		}

		private static string KatakanaToHiragana(string value)
		{
			var chars = value.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				// The inverse shift, limited to ァ..ヶ, so ー and ・ are kept.
				if (chars[i] >= '\u30A1' && chars[i] <= '\u30F6') chars[i] = (char)(chars[i] - 0x60);
			}
			return new string(chars);
		}
	}
}
