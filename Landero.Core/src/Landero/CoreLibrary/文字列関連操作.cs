using System;
using System.Linq;
using System.Text;
using LP = RaldeFen.言語調整.言語調整_文字列関連操作;
namespace Landero.CoreLibrary {
	/// <summary>
	/// 文字列操作に関するグローバルクラスです。
	/// </summary>
	[種類("文字列関連操作", DocUrl = "/core/global_string.htm")]
	public class 文字列関連操作 : ILanderoGlobalClass {

		#region 存在は重要だが手順ではない

		/// <summary>
		/// 空の文字列です。
		/// </summary>
		[設定項目()]
		public static string 空 {
			get {
				return LP.空;
			}
		}

		/// <summary>
		/// 文字型に空の状態で渡します。
		/// </summary>
		[設定項目]
		public static 文字列 空の文字列 {
			get {
				return new 文字列(LP.空);
			}
		}

		/// <summary>
		/// 全角のスペースの文字です。
		/// </summary>
		public static string 全角スペース {
			get {
				return LP.全角スペース;
			}
		}

		/// <summary>
		/// 半角のスペースの文字です。
		/// </summary>
		public static string 半角スペース {
			get {
				return LP.半角スペース;
			}
		}

		#endregion

		#region 整える・繰り返し

		#region 整える 内容 を「書式」 表示形式

		/// <summary>
		/// 内容を指定した書式に整えます。
		/// </summary>
		/// <param name="内容">整える元となる内容。</param>
		/// <param name="書式">整えるための書式。</param>
		/// <returns></returns>
		[動詞("整える", "書式化")]
		public static string 整える([を] object 内容, [へ] string 書式) {
			try {
				// The user format is wrapped into a composite format string around placeholder 0,
				// so 書式 supplies only the format part; a bad format surfaces as LanderoException
				// instead of FormatException. A text holding a number is formatted as that number.
				return string.Format(LP.指定書式で文字化_置換前 + 書式 + LP.指定書式で文字化_置換後, 数として(内容));
			} catch (FormatException ex) {
				throw new LanderoException(ex);
			}
		}

		static object 数として(object 内容) {
			int 整数;
			double 数;
			string 文字 = 内容 as string;
			if (StringNumber.TryToInt(文字, out 整数)) return 整数;
			return StringNumber.TryToDouble(文字, out 数) ? 数 : 内容;
		}

		/// <summary>
		/// 内容を指定した書式に指定したロケールで整えます。
		/// </summary>
		/// <param name="内容">整える元となる内容。</param>
		/// <param name="書式">整えるための書式。</param>
		/// <param name="ロケール">ロケールを表すカルチャ名。</param>
		/// <returns></returns>
		[動詞("整える", "書式化")]
		public static string 整える([を] object 内容, [へ] string 書式 ,[としてAttribute] string ロケール) {
			// false disables user overrides, so output follows the culture's stock settings; an
			// unknown culture name throws CultureNotFoundException, which is not wrapped.
			var ci = new System.Globalization.CultureInfo(ロケール, false);
			try {
				return string.Format(ci, LP.指定書式で文字化_置換前 + 書式 + LP.指定書式で文字化_置換後, 数として(内容));
			} catch (FormatException ex) {
				throw new LanderoException(ex);
			}
		}

		#endregion

		/// <summary>
		/// 内容を指定した桁数に整えます。
		/// </summary>
		/// <param name="内容">整える元となる内容。</param>
		/// <param name="桁数">整える桁数。</param>
		/// <returns></returns>
		[動詞("整える", "書式")]
		public static string 整える([を] string 内容, [助詞("桁に")] int 桁数) {
            // Text holding a whole number (full-width digits and thousands commas too) is parsed
            // and formatted with the digit-count format; other text, a fraction too, is only
            // right-aligned with spaces.
            if (StringNumber.TryToLong(内容, out long number)) {
				return string.Format(LP.桁を指定して詰め_置換前 + 桁数 + LP.指定書式で文字化_置換後, number);
			} else {
				return 内容.PadLeft(桁数);
			}
		}

		/// <summary>
		/// 整える数値を、パーセントの書式に整えます。
		/// </summary>
		/// <param name="数値">整える数値。</param>
		/// <param name="表示桁数">小数点以下の表示桁数。</param>
		/// <returns>'99.99%'の形式の文字列。</returns>
		[名詞手順("パーセント形式")]
		public static string パーセント形式([既定] double 数値,[助詞("桁")] int 表示桁数) {
			// The decimal count is appended to the format prefix, so 2 gives two decimals and the
			// value is multiplied by 100 under percent formatting.
			return 数値.ToString(LP.指定書式パーセント_置き換え前 + 表示桁数);
		}
		/// <summary>
		/// 整える数値を、通貨の書式に整えます。
		/// </summary>
		/// <param name="数値">整える数値。</param>
		/// <param name="表示桁数">小数点以下の表示桁数。</param>
		/// <returns>'$0.00'などの形式で表示される文字列。</returns>
		[名詞手順("通貨形式", よみ = "つうかけいしき")]
		public static string 通貨形式([既定] double 数値, [助詞("桁")] int 表示桁数) {
			// Currency symbol and grouping come from the current thread culture, not a fixed one.
			return 数値.ToString(LP.指定書式通貨_置き換え前 + 表示桁数);
		}
		/// <summary>
		/// 指定した文字を指定した回数分繰り返します。
		/// </summary>
		/// <param name="文字">反復対象となる文字。</param>
		/// <param name="回数">対象の文字を反復する回数。</param>
		/// <returns>指定した文字を指定した回数分繰り返した文字列。</returns>
		[動詞("繰り返し")]
		public static string 繰り返し([を] string 文字, [助詞("回")] int 回数) {
			StringBuilder result = new StringBuilder();
			// Zero or negative counts give an empty string.
			for (int i = 0; i < 回数; i++) {
				result.Append(文字);
			}
			return result.ToString();
		}
		/// <summary>
		/// 指定した文字を指定した回数分繰り返します。
		/// </summary>
		/// <param name="文字">反復対象となる文字。</param>
		/// <param name="回数">対象の文字を反復する回数。</param>
		/// <returns>指定した文字を指定した回数分繰り返した文字列。</returns>
		[名詞手順]
		public static string 反復文字([を] string 文字, [助詞("回")] int 回数) {
			return 反復(文字, 回数);
		}
		/// <summary>
		/// 指定した文字を指定した回数分繰り返します。
		/// </summary>
		/// <param name="文字">反復対象となる文字。</param>
		/// <param name="回数">対象の文字を反復する回数。</param>
		/// <returns>指定した文字を指定した回数分繰り返した文字列。</returns>
		[動詞("反復")]
		public static string 反復([を] string 文字, [助詞("回", "だけ")] int 回数) {
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < 回数; i++) {
				result.Append(文字);
			}
			return result.ToString();
		}
		/// <summary>
		/// 指定した回数分スペースを反復します。
		/// </summary>
		/// <param name="回数">反復する回数。</param>
		/// <returns></returns>
		[名詞手順]
		public static string スペース([文字Attribute] int 回数) {
            // A negative count throws ArgumentOutOfRangeException, unlike the repeat methods,
            // which return empty.
            return new string(' ', 回数);
		}

		#endregion

		/// <summary>
		/// 文字数ではなくバイト数を返す。
		/// </summary>
		/// <param name="内容">バイト数を判定する文字。</param>
		/// <param name="文字コード">バイト数を判定するためのエンコード。</param>
		/// <returns>文字数ではなくバイト数を返す。</returns>
		[名詞手順]
		public static int バイト数([既定] string 内容, [省略] [でAttribute] Encoding 文字コード) {
			if (文字コード == null) {
				// Without an encoding, the system ANSI code page is used, so the same text can
				// count differently on differently configured machines.
				文字コード = Encoding.Default;
			}
			return 文字コード.GetByteCount(内容);
		}

		/// <summary>
		/// パラメータに指定された文字のアスキー番号を返します。
		/// </summary>
		/// <param name="文字">アスキー番号を確認したい文字。</param>
		/// <returns>アスキー番号。</returns>
		[名詞手順]
		public int アスキー番号([既定] string 文字) {
			if (文字 == null) {
				return 0;
			}
			// Only the first byte is returned; characters outside ASCII are encoded as a
			// substitute byte by Encoding.ASCII, so they do not report their own code.
			byte[] array = Encoding.ASCII.GetBytes(文字);
			if (array.Length == 0) {
				return 0;
			}
			return array[0];
		}

		/// <summary>
		/// パラメータに指定したアスキー番号のキャラクタを返します。
		/// </summary>
		/// <param name="文字番号">アスキー番号。</param>
		/// <returns>アスキー番号から求めたキャラクター。</returns>
		[名詞手順()]
		public static string キャラクタ([既定()] int 文字番号) {
			// The number is truncated to a single byte by the cast, so values above 255 wrap;
			// bytes above 127 do not decode to their own character under ASCII.
			return Encoding.ASCII.GetString(new byte[]{ (byte)文字番号 });
		}
		/// <summary>
		/// 指定した文字番号を指定した文字エンコードで文字化します。
		/// </summary>
		/// <param name="文字番号">文字化したい数値。</param>
		/// <param name="文字コード">文字化に使うエンコード。省略時は Unicode。</param>
		/// <returns>文字番号から求めた文字。</returns>
		[動詞("文字化")]
		public string 文字化([を]int 文字番号, [でAttribute] [省略] Encoding 文字コード) {
            if (文字コード == null) {
                文字コード = Encoding.Unicode;
            }
            // BitConverter yields the four bytes of the int in machine byte order; with the
            // default UTF-16 decoding this becomes two chars, and trailing NULs from the unused
            // high bytes are trimmed off.
            byte[] bytes = BitConverter.GetBytes(文字番号);
			return 文字コード.GetString(bytes).TrimEnd('\0');
		}

		/// <summary>
		/// 内容が複数行の場合、改行の数を数えます。
		/// </summary>
		/// <param name="内容">行数を調べたい内容。</param>
		/// <returns></returns>
		[名詞手順()]
		public static int 行数([既定()] string 内容) {
			return StringUtils.HowManyLines(内容);
		}

		/// <summary>
		/// 文字列を区切り文字もしくは文字数によって区切る。
		/// </summary>
		/// <param name="文字列">区切る対象となる文字列。</param>
		/// <param name="区切り文字">文字列を区切るための文字、または文字列。</param>
		/// <returns>区切りに従って区切られた文字列の配列。</returns>
		[動詞("区切る")]
		public static string[] 区切る([を] string 文字列,[でAttribute][省略] string 区切り文字) {
			if (区切り文字 == null) {
				// With no separator given, slash is tried first, then colon, then hyphen; the
				// first that occurs in the text wins, and hyphen is used even when none occur.
				// This runs before the empty check, so a null 文字列 with a null separator throws
				// here.
				区切り文字 =LP.区切り文字_スラッシュ;
				if (文字列.IndexOf(区切り文字) == -1) {
					区切り文字 = LP.区切り文字_コロン;
				}
				if (文字列.IndexOf(区切り文字) == -1) {
					区切り文字 = LP.区切り文字_ハイフン;
				}
			}
			// Empty or null text returns an empty array rather than one empty element as Split
			// would.
			if (string.IsNullOrEmpty(文字列)) {
				return new string[0];
			} else {
				return 文字列.Split(new string[]{ 区切り文字 }, StringSplitOptions.None);
			}
		}
		/// <summary>
		/// 文字列を区切り文字もしくは文字数によって区切る。
		/// </summary>
		/// <param name="文字列">区切る対象となる文字列。</param>
		/// <param name="区切り文字配列">文字列を区切るための文字の配列
		/// <example>『文字列(1, 2, 3, “,,”) 区切る』</example></param>
		/// <returns>区切りに従って区切られた文字列の配列。</returns>
		[動詞("区切る")]
		public static string[] 区切る([を] string 文字列, [でAttribute] string[] 区切り文字配列) {
			if (string.IsNullOrEmpty(文字列)) {
				return new string[0];
			} else {
				return 文字列.Split(区切り文字配列, StringSplitOptions.None);
			}
		}
		/// <summary>
		/// 文字列を文字数によって区切る。
		/// </summary>
		/// <param name="文字列">区切る対象となる文字列。</param>
		/// <param name="文字数">数値。</param>
		/// <returns>区切りに従って区切られた文字の配列。</returns>
		[動詞("区切る")]
		public static string[] 区切る([を]string 文字列, [助詞("文字ずつ")]int 文字数) {
			// A count below 1 is rejected first, since zero would divide by zero in the size
			// calculation and a negative step would never advance the loop.
			if (文字数 < 1) {
				throw new LanderoException(LP.文字数エラー);
			}
			// Array length is the ceiling of Length / 文字数, so a shorter last piece gets its own
			// slot; e.g. length 7 by 3 gives 2 + 1 = 3 pieces ("abc", "def", "g"). An empty string
			// gives an empty array.
			string[] strArray = new string[(文字列.Length / 文字数) + ((文字列.Length % 文字数) > 0?1:0)];
			int index = 0;
			int num3 = 0;
			while (index < 文字列.Length) {
				// When fewer than 文字数 characters remain, Substring(index) takes the rest so the
				// last piece never reads past the end.
				if ((index + 文字数) < 文字列.Length) {
					strArray[num3++] = 文字列.Substring(index, 文字数);
				} else {
					strArray[num3++] = 文字列.Substring(index);
				}
				index += 文字数;
			}
			return strArray;
		}

		/// <summary>
		/// 「内容」に変換できるオブジェクトを文字化します。
		/// Landero の型を文字列に変換します。
		/// </summary>
		/// <param name="内容">文字化する変数を指定します。</param>
		/// <returns>文字列に変換した結果を返します。</returns>
		[動詞("文字列化")]
		public static string 文字列化([を]ILanderoValue 内容) {
			return PConverter.ToString(内容);
		}

		/// <summary>
		/// 改行で区切られた行の配列を返します。
		/// </summary>
		/// <param name="内容">行配列を返す対象となる内容。</param>
		/// <returns>改行で区切られた要素の配列。</returns>
		[名詞手順("行区切り")]
		public static string[] 行区切り([既定] string 内容) {
			// CRLF is reduced to LF first so a single '\n' split handles both line endings without
			// leaving stray '\r' at line ends.
			内容 = 内容.Replace(LP.ルーチン名_CRLF,LP.ルーチン名_LF);
			return 内容.Split(new char[]{ '\n' });
		}

		/// <summary>
		/// 行の配列中の指定した番号の行を返します。
		/// </summary>
		/// <param name="内容">行を返す対象となる内容。</param>
		/// <param name="行番号">配列中の指定した番号。</param>
		/// <returns>要素の配列中の指定した番号の行。</returns>
		[名詞手順("一行だけ")]
		public static string 一行だけ([からAttribute] string 内容, [序数詞("行", "を")]int 行番号) {
			内容 = 内容.Replace(LP.ルーチン名_CRLF,LP.ルーチン名_LF);
			// 行番号 is one-based; 0 or a number past the last line throws IndexOutOfRangeException.
			return 内容.Split(new char[]{ '\n' })[行番号 - 1];
		}

		#region Is文

		/// <summary>
		/// 数値かどうかを判定します。
		/// </summary>
		/// <param name="内容">判定対象の文字列。</param>
		/// <returns>判定結果（True/False）。</returns>
		[手順]
		public static bool 数字である([がAttribute] string 内容) {
			return StringNumber.IsNumeric(内容);
		}

		/// <summary>
		/// 内容が数値ではなかったら真を返します。
		/// </summary>
		/// <param name="内容">判定対象の文字列。</param>
		/// <returns>判定結果（True/False）。</returns>
		[手順]
		public static bool 文字である([がAttribute] string 内容) {
			// Empty text counts as neither numeric nor text, so both checks return false for it.
			if (string.IsNullOrEmpty(内容)) {
				return false;
			}
			return !StringNumber.IsNumeric(内容);
		}
		/// <summary>
		/// 『内容』がひらがなだったら真を返します。
		/// </summary>
		/// <param name="内容">ひらがなかどうか決めたい文字列。</param>
		/// <returns>ひらがなならば真。</returns>
		[手順]
		public static bool ひらがなである([がAttribute] string 内容) {
			return StringUtils.IsHiragana(内容);
		}
		/// <summary>
		/// カタカナだったら真を返します。
		/// </summary>
		/// <param name="内容">カタカナかどうか決めたい文字列。</param>
		/// <returns>カタカナならば真。</returns>
		[手順]
		public static bool カタカナである([がAttribute] string 内容) {
			return StringUtils.IsKatakana(内容);
		}
		/// <summary>
		/// 内容が半角だったら真を返します。
		/// 
		/// ※記号や空白も半角になります。
		/// </summary>
		/// <param name="内容">半角かどうか決めたい文字列。</param>
		/// <returns>半角ならば真。</returns>
		[手順]
		public static bool 半角である([がAttribute] string 内容) {
			return StringUtils.IsHalfWidth(内容);
		}
		/// <summary>
		/// 内容が全角だったら真を返します。
		/// 
		/// ※半角や記号は全角として判定しません。
		/// </summary>
		/// <param name="内容">全角かどうか決めたい文字列。</param>
		/// <returns>全角ならば真。</returns>
		[手順]
		public static bool 全角である([がAttribute] string 内容) {
			return StringUtils.IsFullWidth(内容);
		}

		/// <summary>
		/// アルファベットだったら真を返します。
		/// </summary>
		/// <param name="内容">アルファベットかどうか決めたい文字列。</param>
		/// <returns>アルファベットならば真。</returns>
		[手順]
		public static bool アルファベットである([がAttribute] string 内容) {
			return StringUtils.IsAlphabet(内容);
		}

        /// <summary>
        /// 記号であったら真を返す手順。
        /// </summary>
        /// <param name="内容">記号かどうかを決める。</param>
        /// <returns>記号ならば真</returns>
        [手順]
        public static bool 記号である([がAttribute] string 内容)
        {
            // Empty text is not treated as all symbols, though the loop alone would return true
            // for it.
            if (string.IsNullOrEmpty(内容))
            {
                return false;
            }
            for (int i = 0; i < 内容.Length; i++)
            {
                // Both Unicode symbol and punctuation categories count, so "$" and "," each pass.
                if (char.IsSymbol(内容[i]) || char.IsPunctuation(内容[i]))
                {
                    continue;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 空白だったら真を返します。
        /// 
        /// 「空白」には全角と半角スペースのほかに、タブ、改行、改ページやそ
        /// の他C/C++規格に設けられた空白文字（＄０９～＄０D）が含まれます。
        /// </summary>
        /// <param name="内容">空白かどうかを決める。</param>
        /// <returns>空白ならば真。</returns>
        [手順]
		public static bool 空白である([がAttribute] string 内容) {
			// Empty text returns false even though it has no non-blank character.
			if (string.IsNullOrEmpty(内容)) {
				return false;
			}
			for (int i = 0; i < 内容.Length; i++) {
				if (char.IsWhiteSpace(内容,i)) {
					continue;
				}
				return false;
			}
			return true;
		}
		/// <summary>
		/// 内容が大文字だったら真を返します。
		/// 
		/// ※記号や数字など文字以外は判定の対象になりません。
		/// </summary>
		/// <param name="内容">大文字かどうかを決める。</param>
		/// <returns>大文字ならば真。</returns>
		[手順]
		public static bool 大文字である([がAttribute] string 内容) {
			if (string.IsNullOrEmpty(内容)) {
				return false;
			}
			for (int i = 0; i < 内容.Length; i++) {
				// Non-letters are skipped, so "123" or "!" alone pass as upper case; at least one
				// letter is not required.
				if (char.IsLetter(内容[i])) {
					if (!char.IsUpper(内容[i])) {
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// 内容が小文字だったら真を返します。
		/// 
		/// ※記号や数字など文字以外は判定の対象になりません。
		/// </summary>
		/// <param name="内容">小文字かどうかを決める。</param>
		/// <returns>小文字ならば真。</returns>
		[手順]
		public static bool 小文字である([がAttribute] string 内容) {
			if (string.IsNullOrEmpty(内容)) {
				return false;
			}
			for (int i = 0; i < 内容.Length; i++) {
				// As with the upper-case check, text with no letters at all returns true.
				if (char.IsLetter(内容[i])) {
					if (!char.IsLower(内容[i])) {
						return false;
					}
				}
			}
			return true;
		}

		#endregion
	}
}
