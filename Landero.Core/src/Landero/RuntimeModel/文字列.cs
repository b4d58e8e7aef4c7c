/*
 * Wraps a .NET string as the script language's string value. Its properties (length, case, width
 * and kana forms) and its procedures are registered through attributes under Japanese verb,
 * particle and noun names. Positions seen by scripts are 1-based: starts are lowered by 1 before
 * .NET string calls, and search results are raised by 1, so a miss (-1) becomes 0. Each operation
 * returns a new string and leaves the readonly 値 unchanged. ToManagedValue turns the text into the
 * .NET type a caller asks for, and the comparison, equality and hash members let strings be
 * tested, sorted and used as dictionary keys.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using Landero.Model;
using Landero.TypeModel;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	[対応型(typeof(string)), 種類(DocUrl = "/primitive/string.htm")]
	public sealed class 文字列 : ILanderoValue, IPPrimitiveClass, IPComparable, IPStringConvertable, IPConvertable, IOrdinalObject, ILanderoClass, IComparable
	{
		/// <summary>
		/// COM interface declaration used by よみがなを取得, which calls Open, GetPhonetic and Close on it
		/// in that order.
		/// </summary>
		[ComImport]
		[Guid("019F7152-E6DB-11D0-83C3-00C04FDDB82E")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IFELanguage
		{
			void Open();

			void Close();

			IntPtr GetJMorphResult(int dwRequest, int dwCMode, int cwchInput, [MarshalAs(UnmanagedType.LPWStr)] string pwchInput, int pfCInfo);

			int GetConversionModeCaps();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetPhonetic([MarshalAs(UnmanagedType.BStr)] string str, int start, int length);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetConversion([MarshalAs(UnmanagedType.BStr)] string str, int start, int length);
		}

		/// <summary>
		/// Set only by the constructors and readonly afterwards, so every property and procedure
		/// reads the same text.
		/// </summary>
		private readonly string 値;

		[設定項目("文字数")]
		public int 文字数
		{
			get
			{
				return 値.Length;
			}
		}

		[設定項目("大文字")]
		public string 大文字
		{
			get
			{
				return 値.ToUpper();
			}
		}

		[設定項目("小文字")]
		public string 小文字
		{
			get
			{
				return 値.ToLower();
			}
		}

		[設定項目("全角")]
		public string 全角
		{
			get
			{
				return StringUtils.StringConvert(値, StringUtils.StrConvType.全角);
			}
		}

		[設定項目("半角")]
		public string 半角
		{
			get
			{
				return StringUtils.StringConvert(値, StringUtils.StrConvType.半角);
			}
		}

		[設定項目("カタカナ")]
		public string カタカナ
		{
			get
			{
				return StringUtils.StringConvert(値, StringUtils.StrConvType.カタカナ);
			}
		}

		[設定項目("ひらがな")]
		public string ひらがな
		{
			get
			{
				return StringUtils.StringConvert(値, StringUtils.StrConvType.ひらがな);
			}
		}

		/// <summary>
		/// Returns the UTF-16 code of the first character, for example 65 for 「A」. Empty text gives
		/// 0 instead of failing on 値[0].
		/// </summary>
		[設定項目("文字番号")]
		public int 文字番号
		{
			get
			{
				if (値.Length == 0)
				{
					return 0;
				}
				return 値[0];
			}
		}

		public string 内容 => 値;

		[除外]
		public PPrimitiveType PrimitiveType
		{
			get
			{
				return PPrimitiveType.String;
			}
		}

		[除外]
		public object this[int index, string measureWord]
		{
			get
			{
				// One past the end reads as an empty string rather than an error; for example,
				// index 4 on 「abc」 gives 「」. Any other index must lie in 1..Length and yields a
				// one-character string.
				if (値.Length + 1 == index)
				{
					return "";
				}
				if (index < 1 || index > 値.Length)
				{
					throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", index });
				}
				return 値.Substring(index - 1, 1);
			}
		}

		/// <summary>
		/// Resolved once when the class is initialized, and shared by all instances through
		/// LanderoType.
		/// </summary>
		private static PType 文字列型 = PluginManager.GetLanderoType(typeof(文字列));

		public PType LanderoType => 文字列型;

		public 文字列(string value)
		{
			値 = value;
		}

		public 文字列(IPhrase phrase)
		{
			値 = phrase.ActualText;
		}

		[名詞手順(new string[] { "個数", "いくつ" })]
		[自分("から")]
		public int 個数([既定] string 探す文字)
		{
			return StringUtils.HowMany(値, 探す文字);
		}

		[自分("から")]
		[動詞("数える", 固定 = true)]
		public int 数える([を] string キーワード)
		{
			return StringUtils.HowMany(値, キーワード);
		}

		[動詞("削除")]
		[自分("から")]
		public string 削除([を] string キーワード)
		{
			// Removes every occurrence of the keyword; for example, 「a-b-c」 with 「-」 gives 「abc」.
			return 値.Replace(キーワード, "");
		}

		[動詞("消す")]
		[自分("の先頭から")]
		public string 先頭から消す([文字] int 文字数)
		{
			// 文字数 is the number of leading characters to drop and must lie in 0..Length. For
			// example, 2 on 「abcde」 gives 「cde」, and Length gives an empty string.
			if (文字数 > 値.Length)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 文字数 });
			}
			if (文字数 < 0)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 文字数 });
			}
			return 値.Substring(文字数);
		}

		[手順名(new string[] { "先頭から", "消す" })]
		[自分("から")]
		public string 先頭から消す2([文字] int 文字数)
		{
			// Delegates to 先頭から消す so that the から form applies the same range checks.
			return 先頭から消す(文字数);
		}

		[動詞("消す")]
		[自分("の末尾から")]
		public string 末尾から消す([文字] int 文字数)
		{
			if (文字数 < 0)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 文字数 });
			}
			// Keeps the first Length - 文字数 characters; for example, 2 on 「abcde」 gives 「abc」.
			return 値.Substring(0, 値.Length - 文字数);
		}

		[手順名(new string[] { "末尾から", "消す" })]
		[自分("から")]
		public string 末尾から消す2([文字] int 文字数)
		{
			return 末尾から消す(文字数);
		}

		/// <summary>
		/// Deletes 文字数 characters starting at the 1-based 開始位置, and -1 means up to the end. For
		/// example, 「abcdef」 with start 2 and count 3 gives 「a」 + 「ef」 = 「aef」, and with count -1
		/// it gives 「a」.
		/// </summary>
		[動詞("消す")]
		public string 消す([自分序数詞("文字", "から")] int 開始位置, [文字] int 文字数)
		{
			if (開始位置 < 1)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 開始位置 });
			}
			if (文字数 == -1)
			{
				文字数 = 値.Length - 開始位置 + 1;
			}
			if (文字数 < 0)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 文字数 });
			}
			// Pinning the start to Length with a count of 0 makes the two substrings below rejoin
			// the whole text, so a start past the end deletes nothing.
			if (開始位置 > 値.Length)
			{
				開始位置 = 値.Length;
				文字数 = 0;
			}
			// A count that runs past the end is clipped. For example, 「abc」 with start 2 and count
			// 5 gives 2 + 5 - 1 = 6 > 3, so the count becomes 2 and the result is 「a」.
			if (開始位置 + 文字数 - 1 > 値.Length)
			{
				文字数 = 値.Length - 開始位置 + 1;
			}
			return 値.Substring(0, 開始位置 - 1) + 値.Substring(開始位置 + 文字数 - 1);
		}

		[自分("から")]
		[手順名(new string[] { "スペースを", "消す" })]
		public string スペースを消す()
		{
			return 値.Trim();
		}

		[手順名(new string[] { "左スペースを", "消す" })]
		[自分("から")]
		public string 左スペースを消す()
		{
			return 値.TrimStart();
		}

		[手順名(new string[] { "右スペースを", "消す" })]
		[自分("から")]
		public string 右スペースを消す()
		{
			return 値.TrimEnd();
		}

		[補語("後ろから")]
		[動詞(new string[] { "探す", "検索" })]
		public int 後ろから探す2([を] string キーワード, [省略(-1)] [自分序数詞("文字", "から")] int 開始位置)
		{
			// The omitted value -1 starts the backward search at the last character.
			if (開始位置 == -1)
			{
				開始位置 = 値.Length;
			}
			// The result and the start position are 1-based.
			return 値.LastIndexOf(キーワード, 開始位置 - 1) + 1;
		}

		[補語("前方向へ")]
		[動詞(new string[] { "探す", "検索" })]
		[自分("から")]
		public int 前方向へ探す([を] string キーワード)
		{
			// Finds the last match. For example, 「abcabc」 searched for 「bc」 gives 4 + 1 = 5, and a
			// miss gives 0.
			return 値.LastIndexOf(キーワード) + 1;
		}

		[補語("前方向へ")]
		[動詞(new string[] { "探す", "検索" })]
		public int 前方向へ探す([自分序数詞("文字", "から")] int 開始位置, [を] string キーワード)
		{
			return 値.LastIndexOf(キーワード, 開始位置 - 1) + 1;
		}

		[動詞(new string[] { "探す", "検索" })]
		[自分("から")]
		public int 探す([を] string キーワード)
		{
			// Returns the first match as a 1-based position, or 0 when the keyword is absent; for
			// example, 「abcabc」 searched for 「c」 gives 3.
			return 値.IndexOf(キーワード) + 1;
		}

		[動詞(new string[] { "探す", "検索" })]
		public int 探す([自分序数詞("文字", "から")] int 開始位置, [を] string キーワード)
		{
			// Here too the start position is 1-based.
			return 値.IndexOf(キーワード, 開始位置 - 1) + 1;
		}

		[動詞("一括検索")]
		public int[] 一括検索([を] string 内容, [で] string キーワード, [自分序数詞("文字", "から")] [省略(1)] int 開始位置)
		{
			List<int> list = new List<int>();
			int num = 開始位置 - 2;
			// Pre-increment skips past each hit, so overlapping matches are found; the 1-based start
			// (default 1) becomes the 0-based index. Positions returned are 1-based and are searched
			// in the 内容 argument, not in this string.
			while ((num = 内容.IndexOf(キーワード, ++num)) != -1)
			{
				// For example, 「aaa」 searched for 「aa」 from 1 finds 0-based hits at 0 and 1, which
				// are returned as {1, 2}.
				list.Add(num + 1);
			}
			return list.ToArray();
		}

		[手順("分だけ", 固定 = true)]
		public string 分だけ([助詞("文字")] int 文字数)
		{
			// Counts above Length are rejected here, whereas 先頭から取り出す clips them.
			if (文字数 > 値.Length)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 文字数 });
			}
			return 値.Substring(0, 文字数);
		}

		[名詞手順("以降")]
		public string 以降([自分序数詞("文字", "の")] int 開始文字位置)
		{
			// For example, 「abc」 from 2 gives 「bc」, from 4 gives 「」, and from 5 throws.
			if (値.Length + 1 == 開始文字位置)
			{
				return "";
			}
			if (開始文字位置 < 1 || 開始文字位置 > 値.Length)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 開始文字位置 });
			}
			return 値.Substring(開始文字位置 - 1);
		}

		[自分("から")]
		[手順名(new string[] { "先頭から", "取り出す" })]
		public string 先頭から取り出す([文字] int 文字数)
		{
			// A count that is too large is clipped to the whole text, so 10 on 「abc」 returns
			// 「abc」.
			if (文字数 > 値.Length)
			{
				文字数 = 値.Length;
			}
			if (文字数 < 0)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 文字数 });
			}
			return 値.Substring(0, 文字数);
		}

		[手順名(new string[] { "末尾から", "取り出す" })]
		[自分("から")]
		public string 末尾から取り出す2([文字] int 文字数)
		{
			return 末尾から取り出す(文字数);
		}

		[自分("を")]
		[手順名(new string[] { "末尾から", "取り出す" })]
		public string 末尾から取り出す([文字] int 文字数)
		{
			// A count over the length makes the start negative, and it is clamped to 0 so that the
			// whole text comes back. For example, 2 on 「abcde」 starts at index 3 and gives 「de」.
			int num = 値.Length - 文字数;
			if (num < 0)
			{
				num = 0;
			}
			if (文字数 < 0)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 文字数 });
			}
			return 値.Substring(num);
		}

		/// <summary>
		/// For example, 「abcdef」 with start 2 and count 3 gives 「bcd」. The omitted count -1 takes
		/// the rest: 6 - 2 + 1 = 5 characters, 「bcdef」.
		/// </summary>
		[動詞("取り出す")]
		public string 取り出す([自分序数詞("文字", "から")] int 開始位置, [省略(-1)] [文字] int 文字数)
		{
			if (開始位置 < 1)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 開始位置 });
			}
			if (文字数 == -1)
			{
				文字数 = 値.Length - 開始位置 + 1;
			}
			if (文字数 < 0)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 文字数 });
			}
			// A count that would reach past the end is cut to the remainder; for example, 「abc」
			// with start 2 and count 9 becomes 2 and yields 「bc」.
			if (開始位置 + 文字数 > 値.Length)
			{
				文字数 = 値.Length - 開始位置 + 1;
			}
			return 値.Substring(開始位置 - 1, 文字数);
		}

		[動詞("加えた")]
		[自分("へ")]
		public string 加えた([を] string 内容)
		{
			return 値 + 内容;
		}

		/// <summary>
		/// Puts the argument before this text, while 加えた and 末尾に加える append it after.
		/// </summary>
		[自分("へ")]
		[手順("加えた")]
		[補語("先頭に")]
		public string 先頭に加える([を] string 内容)
		{
			return 内容 + 値;
		}

		[自分("へ")]
		[手順("加えた")]
		[補語("末尾に")]
		public string 末尾に加える([を] string 内容)
		{
			return 値 + 内容;
		}

		/// <summary>
		/// 挿入位置 is 1-based and may be Length + 1, which appends; the omitted value -1 appends as
		/// well. For example, 「ace」 with 「b」 inserted at 2 gives 「abce」.
		/// </summary>
		[動詞(new string[] { "挟む", "挿入" })]
		public string 挿入([を] string 内容, [省略(-1)] [自分序数詞("文字", "へ")] int 挿入位置)
		{
			StringBuilder stringBuilder = new StringBuilder(値);
			if (挿入位置 > stringBuilder.Length + 1)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 挿入位置 });
			}
			// -1 passes this check because it is the marker for an omitted position, handled
			// below.
			if (挿入位置 != -1 && 挿入位置 < 1)
			{
				throw new LanderoInternalException(PErrors.IndexInRange, new object[] { "文字数", 挿入位置 });
			}
			if (挿入位置 != -1)
			{
				stringBuilder.Insert(挿入位置 - 1, 内容);
			}
			else
			{
				stringBuilder.Append(内容);
			}
			return stringBuilder.ToString();
		}

		[動詞(new string[] { "挟む", "挿入" })]
		public string 挿入2([を] string 内容, [へ] [省略(-1)] int 挿入位置)
		{
			return 挿入(内容, 挿入位置);
		}

		[動詞(new string[] { "置換", "置き換える" })]
		[自分("から")]
		public string 置換([を] string 置換文字, [へ] string 置換後)
		{
			// An empty or null search text is refused before Replace is reached.
			if (string.IsNullOrEmpty(置換文字))
			{
				throw new LanderoException("探す文字が指定されていません。");
			}
			return 値.Replace(置換文字, 置換後);
		}

		[動詞("始まる")]
		[自分("が")]
		public bool 始まる([で] string キーワード)
		{
			return 値.StartsWith(キーワード);
		}

		[自分("が")]
		[動詞("終わる")]
		public bool 終わる([で] string キーワード)
		{
			return 値.EndsWith(キーワード);
		}

		[動詞("含む")]
		[自分("が")]
		public bool 含む([を] string キーワード)
		{
			return 値.IndexOf(キーワード) != -1;
		}

		[自分("の")]
		[名詞手順("よみがな")]
		public string よみがな()
		{
			return よみがなを取得(内容);
		}

		[自分("を")]
		[動詞("埋める")]
		public string 埋める([で] object[] 値一覧)
		{
			// Treats this text as a .NET composite format string; for example, 「{0}歳」 with {20}
			// gives 「20歳」.
			return string.Format(値, 値一覧);
		}

		[動詞("配列化")]
		[自分("を")]
		public 配列 配列化()
		{
			return new 配列(値);
		}

		[動詞("数列化")]
		[自分("を")]
		public 配列 数列化()
		{
			// Builds the array from this text, then replaces each element, indexed 1..個数, with the
			// element converted to double and wrapped back as a script value.
			配列 obj = new 配列(値);
			for (int i = 1; i <= obj.個数; i++)
			{
				obj[i].ToManagedValue(typeof(double), out var result);
				obj[i] = PConverter.ToPValue(result);
			}
			return obj;
		}

		[動詞("辞書化")]
		[自分("を")]
		public 辞書 辞書化()
		{
			return new 辞書(値);
		}

		[動詞(new string[] { "テーブル化", "表配列化" })]
		[自分("を")]
		public 表配列 テーブル化()
		{
			return new 表配列(値);
		}

		/// <summary>
		/// Gets the reading through the Japanese IME COM object; null is returned when there is no
		/// such object (no MSIME.Japan, or no COM at all as under Mono on Linux) or it cannot be cast
		/// to IFELanguage, and the phonetic result has half-width kana widened. Text that is all kana
		/// reads as itself in full-width katakana, without the IME.
		/// </summary>
		private static string よみがなを取得(string クラス)
		{
			string kana = StringUtils.ConvertToWideKatakana(クラス);
			if (StringUtils.IsKatakana(kana))
			{
				return kana;
			}
			文字列.IFELanguage iFELanguage;
			try
			{
				Type type = Type.GetTypeFromProgID("MSIME.Japan");
				iFELanguage = type == null ? null : Activator.CreateInstance(type) as IFELanguage;
			}
			catch (Exception e) when (e is NotImplementedException || e is COMException)
			{
				iFELanguage = null;
			}
			if (iFELanguage == null)
			{
				return null;
			}
			// The IME object is opened before GetPhonetic and closed right after it.
			iFELanguage.Open();
			string phonetic = iFELanguage.GetPhonetic(クラス, 1, -1);
			iFELanguage.Close();
			return StringUtils.HalfKanaToWideKana(phonetic);
		}

		/// <summary>
		/// A null or string target returns the text unchanged. Numeric targets try StringNumber
		/// first and fall back to the .NET TryParse, which leaves 0 when it fails, so 「abc」 as an
		/// int gives 0. A type that is not an enum and matches no branch returns false with a null
		/// result; every other branch returns true.
		/// </summary>
		public bool ToManagedValue(Type managedType, out object result)
		{
			if (managedType == null || managedType == typeof(string))
			{
				result = 値;
				return true;
			}
			if (managedType == typeof(char))
			{
				result = 値[0];
			}
			else if (managedType == typeof(double))
			{
				if (StringNumber.IsNumeric(値))
				{
					result = StringNumber.ToDouble(値);
				}
				else
				{
					double res;
					double.TryParse(値, out res);
					result = res;
				}
			}
			else if (managedType == typeof(int))
			{
				if (StringNumber.IsNumeric(値))
				{
					result = StringNumber.ToInt(値);
				}
				else
				{
					int res2 = default(int);
					int.TryParse(値, out res2);
					result = res2;
				}
			}
			else if (managedType == typeof(long))
			{
				if (StringNumber.IsNumeric(値))
				{
					result = StringNumber.ToLong(値);
				}
				else
				{
					long res3;
					long.TryParse(値, out res3);
					result = res3;
				}
			}
			else if (managedType == typeof(bool))
			{
				// Text goes through the ○/真 rules of 真偽値.GetInstance; empty text is false.
				if (!string.IsNullOrEmpty(値))
				{
					result = 真偽値.GetInstance(値).値;
				}
				else
				{
					result = false;
				}
			}
			else if (WKTypes.配列形.IsAssignableFrom(managedType))
			{
				// Array-compatible targets are split on commas by 配列に変換.
				result = 配列に変換();
			}
			else if (managedType == typeof(int[]))
			{
				// Each piece from StringUtils.SplitComma goes through StringNumber.ToInt to build
				// the int array.
				string[] array = StringUtils.SplitComma(値);
				int[] array2 = new int[array.Length];
				for (int i = 0; i < array.Length; i++)
				{
					array2[i] = StringNumber.ToInt(array[i]);
				}
				result = array2;
			}
			else
			{
				if (!managedType.IsEnum)
				{
					result = null;
					return false;
				}
				result = PConverter.EnumFromString(managedType, 値);
			}
			return true;
		}

		internal 配列 配列に変換()
		{
			// Both the ASCII comma and the Japanese 、 separate items, so 「a、b,c」 gives three
			// elements.
			return new 配列(値.Split(new char[2] { ',', '、' }));
		}

		[除外]
		bool IPComparable.Compare(IPValueType value, OperatorTypes compareType)
		{
			if (value == null)
			{
				return false;
			}
			string text = 値;
			// The other value is taken as text: a number by its text (「10」 is 10), any other kind is not equal.
			string text2 = value is 数値 ? PConverter.ToString(value) : (value as 文字列)?.値;
			// Only equality and inequality are supported; any ordering operator throws.
			return compareType switch
			{
				OperatorTypes.Equal => text == text2,
				OperatorTypes.NotEqual => text != text2,
				_ => throw new LanderoException("文字列で大小比較はできません。"),
			};
		}

		/// <summary>配列の並べ替えでは、文字列は文字列として比べます。文字列でない要素とは、その要素の比べ方で比べます（数値なら数として）。</summary>
		int IComparable.CompareTo(object obj)
		{
			文字列 other = obj as 文字列;
			// string.Compare with two strings uses the current culture's ordering.
			return other != null ? string.Compare(値, other.値) : -((IComparable)obj).CompareTo(this);
		}

		public override string ToString()
		{
			return 値 + "(文字列)";
		}

		/// <summary>同じ文字の並びなら同じ値です（辞書の見出しに使います）。</summary>
		public override bool Equals(object obj)
		{
			var other = obj as 文字列;
			return other != null && 値 == other.値;
		}

		public override int GetHashCode()
		{
			// Agrees with Equals, so equal text gives equal hashes; a null text hashes to 0.
			return 値 == null ? 0 : 値.GetHashCode();
		}
	}
}
