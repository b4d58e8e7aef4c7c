/*
 * Static helpers for path strings, text file reading and writing with encoding detection, file and
 * folder listing filtered by wildcards, and checks of a path against well-known system folders.
 * Reading loads the whole file as bytes, DetectEncoding tries its byte tests in a fixed order, and
 * GetEncodingString removes a UTF-8 byte order mark before decoding. The listing methods split a
 * path into a base folder and ';'-separated patterns, then fill one shared result list; the
 * recursive variants descend through GetDirectoryList. GetSpecialPath caches folder lookups in a
 * static dictionary, which IsSystemPath uses to build its two path arrays on its first call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using brirevo;

namespace brirevo {
	public partial class FileUtils {
		/// <summary>
		/// When there is no entry assembly, the executing assembly is used instead, so the result
		/// is then the location of the file that holds this code.
		/// </summary>
		public static string GetExecutablePath() {
			var asm = System.Reflection.Assembly.GetEntryAssembly();
			if(asm == null) {
				asm = System.Reflection.Assembly.GetExecutingAssembly();
			}
			return asm.Location;
		}

		/// <summary>パスの末尾にデリミタが付いていなかったら付加する。付いていたらそのまま返す。</summary>
		public static string YenSuffix(string path) {
			// Either separator counts, so "a/b/" and "a\b\" come back unchanged, while "a\b" gets
			// DirectorySeparatorChar appended.
			if(!path.EndsWith(Path.DirectorySeparatorChar.ToString())
			&& !path.EndsWith(Path.AltDirectorySeparatorChar.ToString())) {
				path = path + Path.DirectorySeparatorChar;
			}
			return path;
		}

		/// <summary>パスからディレクトリ部分を取得する</summary>
		public static string OnlyDirectory(string path) {
			// The trailing separator is kept: "c:\x\y.txt" gives "c:\x\". A path with no separator
			// of either kind gives an empty string.
			int dirPoint = GetDirectoryPoint(path);
			if(dirPoint == -1) return string.Empty;
			return path.Substring(0, dirPoint + 1);
		}
		/// <summary>
		/// Returns the file name without its last extension, using the last ExtensionDelimiter only
		/// when it comes after the last separator of either kind.
		/// </summary>
		public static string OnlyLabel(string path) {
			int dirPoint = GetDirectoryPoint(path);
			// The last delimiter is searched over the whole path; a dot inside a directory name
			// (before dirPoint) is not taken as the extension.
			int extPoint = path.LastIndexOf(ExtensionDelimiter);
			
			if(dirPoint != -1 && extPoint > dirPoint) {
				// ディレクトリと拡張子（そしてファイル）
				return path.Substring(dirPoint + 1, extPoint - dirPoint - 1);
			} else if(dirPoint != -1) {
				// ディレクトリとラベルだけ
				return path.Substring(dirPoint + 1);
			} else if(extPoint != -1) {
				// ディレクトリ無しの拡張子付き
				return path.Substring(0, extPoint);
			}
			// ディレクトリ無しの拡張子無し
			return path;
		}
		/// <summary>
		/// Takes the larger of the two LastIndexOf results, so mixed paths such as "a/b\c" use
		/// whichever separator comes last. The result is -1 when neither separator occurs.
		/// </summary>
		private static int GetDirectoryPoint(string path) {
			int dirPoint = path.LastIndexOf(Path.DirectorySeparatorChar);
			int altDirPoint = path.LastIndexOf(Path.AltDirectorySeparatorChar);
			if(dirPoint < altDirPoint) dirPoint = altDirPoint;
			return dirPoint;
		}
		public static string OnlyExtension(string path) {
			// Everything after the last ExtensionDelimiter is returned, without the delimiter
			// itself; the result is empty when there is none.
			int extPoint = path.LastIndexOf(ExtensionDelimiter);
			if(extPoint != -1) {
				return path.Substring(extPoint + 1);
			} else {
				return string.Empty;
			}
		}
		public static string OnlyFileName(string path) {
			// With no separator, the whole input counts as the file name.
			int dirPoint = GetDirectoryPoint(path);
			if(dirPoint == -1) return path;
			return path.Substring(dirPoint + 1);
		}

		public static string OpenText(string fullPath) {
			// A null encoding makes the two-argument overload fall through to the detecting
			// overload.
			return OpenText(fullPath, (Encoding)null);
		}
		
		public static string OpenText(string fullPath, Encoding textEncoding) {
			if(textEncoding == null) {
				return OpenText(fullPath, out textEncoding);
			} else {
				// FileShare.ReadWrite lets the file be read while another handle still has it open
				// for writing; the detecting overload below opens it without that sharing.
				var fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				var data = new byte[fs.Length];
				fs.Read(data, 0, data.Length);
				fs.Close();
				return GetEncodingString(textEncoding, data);
			}
		}
		/// <summary>
		/// The out parameter reports the encoding that was chosen, so a caller can write the text
		/// back the same way. Encoding.Default is used only if detection yields null.
		/// </summary>
		public static string OpenText(string fullPath, out Encoding textEncoding) {
			var fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
			var data = new byte[fs.Length];
			fs.Read(data, 0, data.Length);
			fs.Close();
			textEncoding = DetectEncoding(data);
			if(textEncoding == null) {
				textEncoding = Encoding.Default;
			}
			return GetEncodingString(textEncoding, data);
		}
		public static string GetEncodingString(Encoding textEncoding, byte[] data) {
			// Only for code page 65001 whose data starts with EF BB BF are those three bytes
			// skipped, so the string does not begin with U+FEFF. At least three bytes are needed;
			// shorter data is decoded as is.
			if(textEncoding.CodePage == 65001 && data.Length > 2 && data[0] == 0xef && data[1] == 0xbb && data[2] == 0xbf) {
				return textEncoding.GetString(data, 3, data.Length - 3);
			} else {
				return textEncoding.GetString(data);
			}
		}

		public static void SaveText(string text, string fullPath) {
			// Overwrites the file using Encoding.Default.
			SaveText(text, fullPath, Encoding.Default, false);
		}
		public static void SaveText(string text, string fullPath, string textEncodeName, bool isAppend) {
			Encoding textEncoding = null;
			// The name is resolved through GetEncoding, which throws on unknown names. A null name
			// skips that call and falls to Encoding.Default, not to the code page 932 default that
			// GetEncoding(null) would give.
			if(textEncodeName != null) {
				textEncoding = GetEncoding(textEncodeName);
			}
			if(textEncoding == null) {
				textEncoding = Encoding.Default;
			}
			SaveText(text, fullPath, textEncoding, isAppend);
		}
		public static void SaveText(string text, string fullPath, Encoding textEncoding, bool isAppend) {
			if(textEncoding == null) {
				textEncoding = Encoding.Default;
			}
			FileStream fs;
			if(!isAppend) {
				// FileMode.Create truncates an existing file; FileMode.Append creates a missing
				// file and writes at its end.
				fs = File.Open(fullPath, FileMode.Create, FileAccess.Write);
			} else {
				fs = File.Open(fullPath, FileMode.Append, FileAccess.Write);
			}
			var tw = new StreamWriter(fs, textEncoding);
			tw.Write(text);
			// Closing the writer flushes its buffered text into fs, so it must come before the
			// stream is closed.
			tw.Close();
			fs.Close();
		}

		public static long Size(string filename) {
			// Opens the file only to read its length; a missing file throws.
			var fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
			long ret = fs.Length;
			fs.Close();
			return ret;
		}

		/// <summary>
		/// Copies from the stream's current position in 1024-byte chunks until Read returns 0. The
		/// stream is not rewound or closed.
		/// </summary>
		public static byte[] ToBytes(Stream stream) {
			MemoryStream ms = new MemoryStream();
			byte[] buffer = new byte[1024];
			int size;
			while((size = stream.Read(buffer, 0, buffer.Length)) > 0) {
				ms.Write(buffer, 0, size);
			}
			return ms.ToArray();
		}

		/// <summary>
		/// バイト列から文字コードを推定する。
		/// </summary>
		public static Encoding DetectEncoding(byte[] bytes) {
			// Order matters. ISO-2022-JP is tested first because its data is all 7-bit and would
			// otherwise pass IsAscii. Pure ASCII, including an empty array, gets the code page 932
			// default. Data valid both as EUC-JP and as UTF-8 is taken as EUC-JP because that test
			// runs first.
			if(IsIso2022jp(bytes)) {
				return Encoding.GetEncoding(50220);
			} else if(IsAscii(bytes)) {
				return DefaultEncoding();
			} else if(IsEucjp(bytes)) {
				return Encoding.GetEncoding(51932);
			} else if(IsUtf8(bytes, out bool hasBOM)) {
				return new UTF8Encoding(hasBOM);
			} else if(IsCp932(bytes)) {
				return DefaultEncoding();
			}
			return Encoding.Default;
		}
		/// <summary>
		/// Fails on the first byte above 127. Otherwise it returns true at the first ESC (0x1b)
		/// that starts one of the listed escape sequences.
		/// </summary>
		private static bool IsIso2022jp(byte[] bytes) {
			int len = bytes.Length;
			for(int i = 0; i < len; i++) {
				byte b1 = bytes[i];
				if(b1 > 127) return false;
				if(i < len - 2) {
					byte b2 = bytes[i + 1];
					byte b3 = bytes[i + 2];
					if(b1 == 0x1b && b2 == 0x28 && b3 == 0x42) return true;
					if(b1 == 0x1b && b2 == 0x28 && b3 == 0x4a) return true;
					if(b1 == 0x1b && b2 == 0x28 && b3 == 0x49) return true;
					if(b1 == 0x1b && b2 == 0x24 && b3 == 0x40) return true;
					if(b1 == 0x1b && b2 == 0x24 && b3 == 0x42) return true;
				}
				else if(i < len - 3) {
					byte b2 = bytes[i + 1];
					byte b3 = bytes[i + 2];
					byte b4 = bytes[i + 3];
					if(b1 == 0x1b && b2 == 0x24 && b3 == 0x28 && b4 == 0x44) return true;
				}
				else if(i < len - 5) {
					byte b2 = bytes[i + 1];
					byte b3 = bytes[i + 2];
					byte b4 = bytes[i + 3];
					byte b5 = bytes[i + 4];
					byte b6 = bytes[i + 5];
					if(b1 == 0x1b && b2 == 0x26 && b3 == 0x40 && b4 == 0x1b && b5 == 0x24 && b6 == 0x42) return true;
				}
			}
			return false;
		}
		/// <summary>
		/// An empty array counts as ASCII.
		/// </summary>
		private static bool IsAscii(byte[] bytes) {
			int len = bytes.Length;
			for(int i = 0; i < len; i++) {
				byte b = bytes[i];
				if(b > 127) return false;
			}
			return true;
		}
		/// <summary>
		/// Bytes up to 0x7F and 0xA1–0xDF are taken as single characters. A lead byte in 0x81–0x9F
		/// or 0xE0–0xFC must be followed by a trail byte in 0x40–0x7E or 0x80–0xFC; for example,
		/// 0x82 0xA0 consumes two bytes. Any other pairing returns false.
		/// </summary>
		private static bool IsCp932(byte[] bytes) {
			int len = bytes.Length;
			int ssn = 0; // ascii 数
			for(int i = 0; i < len; i++) {
				byte b = bytes[i];
				if(b <= 127 || (0xA1 <= b && b <= 0xDF)) {
					ssn++;
					continue;
				}
				if(i < len - 1) {
					byte b1 = bytes[i + 1];
					if(((0x81 <= b && b <= 0x9F) || (0xe0 <= b && b <= 0xFC)) &&
						((0x40 <= b1 && b1 <= 0x7e) || (0x80 <= b1 && b1 <= 0xFC))) {
						i++; ssn++;
						continue;
					}
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Bytes up to 127 pass. A high byte must start an A1–FE pair, 0x8E followed by A1–DF, or
		/// 0x8F followed by two A1–FE bytes; any other high byte returns false.
		/// </summary>
		private static bool IsEucjp(byte[] bytes) {
			int len = bytes.Length;
			for(int i = 0; i < len; i++) {
				byte b = bytes[i];
				if(b > 127 && i < len - 1) {
					byte b1 = bytes[i + 1];
					if(0xA1 <= b && b <= 0xFE && 0xA1 <= b1 && b1 <= 0xFE) {
						i += 1;
						continue;
					}
					else if(b == (byte)0x8e && (0xA1 <= b1 && b1 <= 0xDF)) {
						i += 1;
						continue;
					}
					else if(i < len - 2) {
						byte b2 = bytes[i + 2];
						if(b == 0x8F && 0xA1 <= b1 && b1 <= 0xFE && 0xA1 <= b2 && b2 <= 0xFE) {
							i += 2;
							continue;
						} else {
							return false;
						}
					} else {
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Accepts 2-, 3- and 4-byte sequences by their lead and continuation ranges. Only 3- and
		/// 4-byte sequences (and a BOM) increase nihongo, so data whose only multibyte sequences
		/// are 2-byte ones returns false.
		/// </summary>
		private static bool IsUtf8(byte[] bytes, out bool hasBOM) {
			int len = bytes.Length;
			hasBOM = false;
			int nihongo = 0;
			for(int i = 0; i < len; i++) {
				byte b = bytes[i];
				if(b <= 127) continue;
				if(i < len - 1) {
					byte b1 = bytes[i + 1];
					if(0xC0 <= b && b <= 0xDF && 0x80 <= b1 && b1 <= 0xBF) {
						i += 1;
						continue;
					}
					else if(i < len - 2) {
						byte b2 = bytes[i + 2];
						// The BOM test must come before the general 3-byte test, which EF BB BF
						// also satisfies; otherwise hasBOM would never be set.
						if(b == 0xEF && b1 == 0xBB && b2 == 0xBF) {
							hasBOM = true;
							i += 2;
							nihongo += 1;
							continue;
						} else if(0xE0 <= b && b <= 0xEF && 0x80 <= b1 && b1 <= 0xBF && 0x80 <= b2 && b2 <= 0xBF) {
							i += 2;
							nihongo += 1;
							continue;
						} else if(i < len - 3) {
							byte b3 = bytes[i + 3];
							if(0xF0 <= b && b <= 0xF7 && 0x80 <= b1 && b1 <= 0xBF && 0x80 <= b2 && b2 <= 0xBF && 0x80 <= b3 && b3 <= 0xBF) {
								i += 3;
								nihongo += 1;
								continue;
							} else {
								return false;
							}
						} else {
							return false;
						}
					} else {
						return false;
					}
				}
			}
			return nihongo > 0;
		}

		/// <summary>
		/// Names are compared lower-cased, and a null name gives the code page 932 default. "utf8"
		/// and "utf8bom" differ only in whether a BOM is emitted, while "utf8n" also throws on
		/// invalid bytes. Any other name goes to Encoding.GetEncoding, and a failure there is
		/// rethrown as a plain Exception that carries the name.
		/// </summary>
		public static Encoding GetEncoding(string encodeName) {
			if(encodeName == null) {
				return DefaultEncoding();
			}
			Encoding ret;
			switch(encodeName.ToLower()) {
			case "utf8":
			case "utf-8":
				ret = new UTF8Encoding(false);
				break;
			case "ascii":
				ret = Encoding.ASCII;
				break;
			case "utf8n":
			case "utf-8n":
				ret = new UTF8Encoding(false, true);
				break;
			case "utf8bom":
			case "utf-8bom":
				ret = new UTF8Encoding(true);
				break;
			case "utf7":
			case "utf-7":
				ret = Encoding.UTF7;
				break;
			case "unicode":
				ret = Encoding.Unicode;
				break;
			case "シフトjis":
			case "shiftjis":
			case "shift_jis":
				ret = DefaultEncoding();
				break;
			case "euc":
			case "eucjp":
			case "euc-jp":
				ret = Encoding.GetEncoding("euc-jp");
				break;
			case "jis":
				ret = Encoding.GetEncoding("iso-2022-jp");
				break;
			default:
				try {
					ret = Encoding.GetEncoding(encodeName);
				} catch {
					throw new Exception("未知のエンコード指定です: " + encodeName);
				}
				break;
			}
			return ret;
		}
		private static Encoding DefaultEncoding() {
			// The replacement fallbacks make characters that cannot be mapped turn into
			// replacement characters in either direction, instead of throwing.
			return Encoding.GetEncoding(932, System.Text.EncoderFallback.ReplacementFallback, System.Text.DecoderFallback.ReplacementFallback);
		}

		public static string FindSame(string path, string fileName) {
			return GetAbsolutePath(path, fileName);
		}

		/// <summary>
		/// Builds fileName relative to basePath. Both are compared lower-cased with '/' turned into
		/// the platform separator, but the result keeps the original case of fileName. Example:
		/// base "c:\a\b" and file "c:\a\c\d.txt" share "c:\a", leaving "c\d.txt". One separator
		/// remains in base after that prefix, so the result is "..\c\d.txt". With no shared prefix,
		/// fileName is returned unchanged.
		/// </summary>
		public static string GetAbsolutePath(string basePath, string fileName) {
			// Null or empty input is returned as it came in.
			if(string.IsNullOrEmpty(fileName)) return fileName;
			char sep = Path.DirectorySeparatorChar;
			var basePath2 = YenSuffix(basePath.Replace('/', sep).ToLower());
			var fileName2 = fileName.Replace('/', sep).ToLower();
			string ret = string.Empty;

			int sameLength = fileName2.Length < basePath2.Length ? fileName2.Length : basePath2.Length;
			// Counts down from the shorter length, so the first hit is the longest prefix that
			// ends just before a separator in fileName and equals the same prefix of basePath.
			for(; sameLength != 0; --sameLength) {
				if(sameLength < fileName2.Length && fileName2[sameLength] == sep && basePath2.Substring(0, sameLength) == fileName2.Substring(0, sameLength)) {
					++sameLength;
					ret = fileName.Substring(sameLength);
					break;
				}
			}
			if(sameLength != 0) {
				int depthBase = 0;
				int depthFile = 0;
				for(int i = sameLength; i < basePath2.Length; ++i) {
					if(sep == basePath2[i]) ++depthBase;
				}
				for(int i = sameLength; i < sameLength; ++i) {
					if(sep == fileName2[i]) ++depthFile;
				}
				if(depthBase > depthFile) {
					var buf = new StringBuilder();
					for(int i = 0; i < depthBase - depthFile; ++i) {
						buf.Append(".." + sep);
					}
					ret = buf.Append(ret).ToString();
				}
			} else {
				ret = fileName;
			}
			// Strips a leading separator left over from the remainder.
			if(ret.Length > 0 && ret[0] == Path.DirectorySeparatorChar) {
				ret = ret.Substring(1);
			}
			return ret;
		}


		/// <summary>
		/// An empty path gives an empty array. When the last segment holds '*' or '?', it is split
		/// into a base folder and ';'-separated patterns: "c:\x\*.txt;*.log" gives base "c:\x\" and
		/// the patterns "*.txt" and "*.log". A path without wildcards is listed as a folder with
		/// "*".
		/// </summary>
		public static string[] GetFileList(string path, FileFolderListResult style) {
			// PATH未設定
			if(path.Length == 0) {
				return new string[0];
			}

			// カレントディレクトリと抽出条件の決定
			string basePath;
			string[] wildCard;
			if(IsContainWildcard(Path.GetFileName(path))) {
				// ワイルドカードから検索起点のフォルダとワイルドカードを分離させる
				basePath = OnlyDirectory(path);
				string wild = Path.GetFileName(path);
				if(wild.Length == 0) {
					wildCard = new string[] { "*" };
				} else {
					wildCard = wild.Split(';');
				}
			} else if(!path.EndsWith(Path.DirectorySeparatorChar.ToString())) {
				// "hoge"のような指定ならば"hoge/*"として検索する用に修正する
				basePath = path + Path.DirectorySeparatorChar;
				wildCard = new string[] { "*" };
			} else {
				// PATH下の全ファイル
				basePath = path;
				wildCard = new string[] { "*" };
			}

			var retList = new List<string>();
			GetFileList(retList, basePath, wildCard, style, null);
			return retList.ToArray();
		}
		private static bool IsContainWildcard(string path) {
			for(int i = 0; i < path.Length; ++i) {
				if("*?".IndexOf(path[i]) != -1) return true;
			}
			return false;
		}
		/// <summary>
		/// An empty basePath, as OnlyDirectory returns for a bare "*.txt", means the current
		/// directory. A single pattern is handed to GetFiles as its filter. With several patterns,
		/// every file is listed and kept if any pattern passes MatchWildcard.
		/// </summary>
		private static bool GetFileList(List<string> retList, string basePath, string[] wildCard, FileFolderListResult style, string nowTarget) {
			if(nowTarget == null) {
				nowTarget = string.Empty;
			}
			if(basePath.Length == 0) {
				basePath = YenSuffix(Directory.GetCurrentDirectory());
			}
			bool fileNameOnly = (style == FileFolderListResult.NameOnly);

			var dirs = new DirectoryInfo(basePath);
			FileInfo[] fields;
			if(wildCard.Length == 1) {
				fields = dirs.GetFiles(wildCard[0]);
			} else {
				fields = dirs.GetFiles();
			}
			for(
				int index = 0;
				index < fields.Length;
				++index
			) {
				var file = fields[index];
				bool match = false;
				if(wildCard.Length > 1) {
					for(int i = 0; i < wildCard.Length; ++i) {
						if(MatchWildcard(file.Name, wildCard[i])) {
							match = true;
							break;
						}
					}
				} else {
					match = true;
				}
				if(match) {
					if(fileNameOnly)
						retList.Add(nowTarget + file.Name);
					else	retList.Add(nowTarget + file.FullName);
				}
			}
			return false;
		}
		/// <summary>
		/// Case-insensitive after trimming the pattern; '?' matches one character and '*' matches
		/// any run. The literal prefix before the first '*' is matched first. A stack of (input,
		/// pattern) states, each with the pattern position at a '*', is then explored by trying
		/// every input start for the literal segment after that star. enqueue ensures each state is
		/// pushed at most once, which is why the arrays of size (len+1)*(len2+1) cannot overflow.
		/// </summary>
		public static bool MatchWildcard(string input, string pattern) {
			input = input.ToLower();
			pattern = pattern.Trim().ToLower();
			int len = input.Length;
			int len2 = pattern.Length;
			int[] queue = new int[(len + 1) * (len2 + 1)];
			int[] queue2 = new int[queue.Length];
			int pointQue = -1;
			var enqueue = new bool[len + 1, len2 + 1];
			int point = 0;
			int point2 = 0;
			for(; point < len && point2 < len2; ++point, ++point2) {
				char ch = pattern[point2];
				if(ch == '*' || input[point] != ch && ch != '?') break;
			}
			// Without a state here nothing is explored and the result is false; "abd" against
			// "abc" stops here.
			if(point2 == len2 || pattern[point2] == '*') {
				enqueue[point, point2] = true;
				queue[++pointQue] = point;
				queue2[pointQue] = point2;
			}
			bool matched = false;
			while(pointQue >= 0 && !matched) {
				point = queue[pointQue];
				point2 = queue2[pointQue--];
				if(point == len && point2 == len2) {
					matched = true;
					break;
				}
				// Example: "readme.txt" against "*.txt" from state (0,0). At k=6 the segment
				// ".txt" runs to (10,5), which is pushed and then matched on the next pop. A star
				// at the end of the pattern jumps straight to the end of the input.
				for(int k = point; k <= len; ++k) {
					int i1 = k;
					int i2 = point2 + 1;
					if(i2 == len2) {
						i1 = len;
					} else {
						for(; i1 < len && i2 < len2; ++i1, ++i2) {
							char ch = pattern[i2];
							if(ch == '*' || input[i1] != ch && ch != '?') {
								break;
							}
						}
					}
					if((i2 == len2 && i1 == len) ||
						(i2 < len2 && pattern[i2] == '*')
					) {
						if(!enqueue[i1, i2]) {
							enqueue[i1, i2] = true;
							queue[++pointQue] = i1;
							queue2[pointQue] = i2;
						}
					}
				}
			}
			return matched;
		}

		/// <summary>
		/// Parses the path like GetFileList but takes the patterns from OnlyFileName, then walks
		/// subfolders as well.
		/// </summary>
		public static string[] GetFileListAll(string path, FileFolderListResult style) {
			// PATH未設定
			if(path.Length == 0) {
				return new string[0];
			}

			// カレントディレクトリと抽出条件の決定
			string basePath;
			string[] wildCard;
			if(IsContainWildcard(Path.GetFileName(path))) {
				// ワイルドカードから検索起点のフォルダとワイルドカードを分離させる
				basePath = OnlyDirectory(path);
				string wild = OnlyFileName(path);
				if(wild.Length == 0) {
					wildCard = new string[] { "*" };
				} else {
					wildCard = wild.Split(';');
				}
			} else if(!path.EndsWith(Path.DirectorySeparatorChar.ToString())) {
				// "hoge"のような指定ならば"hoge/*"として検索する用に修正する
				basePath = path + Path.DirectorySeparatorChar;
				wildCard = new string[] { "*" };
			} else {
				// PATH下の全ファイル
				basePath = path;
				wildCard = new string[] { "*" };
			}

			var retList = new List<string>();
			GetFileListAll(retList, basePath, wildCard, style, null);
			return retList.ToArray();
		}
		/// <summary>
		/// Files of the current folder are added before any subfolder is entered. Any exception
		/// while listing or descending is swallowed, so a failing subtree is skipped and the
		/// entries already added are kept.
		/// </summary>
		private static void GetFileListAll(List<string> retList, string basePath, string[] wildCard, FileFolderListResult style, string nowTarget) {
			GetFileList(retList, basePath, wildCard, style, nowTarget);
			try {
				string[] searchTargetDirs = GetDirectoryList(basePath, style);
				if(style == FileFolderListResult.Full) {
					foreach(var dirName in searchTargetDirs) {
						GetFileListAll(retList, basePath + dirName + Path.DirectorySeparatorChar, wildCard, style, nowTarget + dirName + Path.DirectorySeparatorChar);
					}
				} else {
					foreach(var dirName in searchTargetDirs) {
						GetFileListAll(retList, dirName, wildCard, style, nowTarget);
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// A path that is not an existing directory is split into a base folder and ';'-separated
		/// patterns. An existing directory lists all of its direct subfolders.
		/// </summary>
		public static string[] GetDirectoryList(string path, FileFolderListResult style) {
			// PATH未設定
			if(path.Length == 0) {
				return new string[0];
			}

			// カレントディレクトリと抽出条件の決定
			string basePath;
			string[] wildCard;
			if(!Directory.Exists(path)) {
				// ワイルドカードから検索起点のフォルダとワイルドカードを分離させる
				basePath = OnlyDirectory(path);
				string wild = Path.GetFileName(path);
				if(wild.Length == 0) {
					wildCard = new string[] { "*" };
				} else {
					wildCard = wild.Split(';');
				}
			} else {
				// PATH下の全ディレクトリ
				basePath = path;
				wildCard = new string[] { "*" };
			}

			var retList = new List<string>();
			GetDirectoryList(retList, basePath, wildCard, style, null);
			return retList.ToArray();
		}
		private static void GetDirectoryList(List<string> retList, string basePath, string[] wildCard, FileFolderListResult style, string nowTarget) {
			if(nowTarget == null) {
				nowTarget = string.Empty;
			}
			bool nameOnly = (style == FileFolderListResult.NameOnly);

			var dirs = new DirectoryInfo(basePath);
			DirectoryInfo[] fields;
			// A folder that cannot be read adds nothing and raises no error.
			try {
				if(wildCard.Length == 1) {
					fields = dirs.GetDirectories(wildCard[0]);
				} else {
					fields = dirs.GetDirectories();
				}
			}
			catch(UnauthorizedAccessException) {
				return;
			}
			for(
				int index = 0;
				index < fields.Length;
				++index
			) {
				var file = fields[index];
				// Reparse points such as junctions and symbolic links are left out, so recursive
				// callers never descend through them.
				if((file.Attributes & System.IO.FileAttributes.ReparsePoint) == System.IO.FileAttributes.ReparsePoint) {
					continue;
				}
				bool match = false;
				if(wildCard.Length > 1) {
					for(int i = 0; i < wildCard.Length; ++i) {
						if(MatchWildcard(file.Name, wildCard[i])) {
							match = true;
							break;
						}
					}
				} else {
					match = true;
				}
				if(match) {
					// NameOnly gives nowTarget plus the name; other styles give the full path with
					// a trailing separator.
					if(nameOnly)
						retList.Add(nowTarget + file.Name);
					else	retList.Add(file.FullName + Path.DirectorySeparatorChar);
				}
			}
		}

		/// <summary>
		/// Unlike GetDirectoryList, the pattern stays one string and is split at every level of the
		/// walk.
		/// </summary>
		public static string[] GetDirectoryListAll(string path, FileFolderListResult style) {
			// PATH未設定
			if(path.Length == 0) {
				return new string[0];
			}

			// カレントディレクトリと抽出条件の決定
			string basePath;
			string wildCard;
			if(!Directory.Exists(path)) {
				// PATH下の全ディレクトリ
				basePath = OnlyDirectory(path);
				wildCard = Path.GetFileName(path);
				if(wildCard.Length == 0) {
					wildCard = "*";
				}
			} else {
				// PATH下の全ディレクトリ
				basePath = YenSuffix(path);
				wildCard = "*";
			}

			var retList = new List<string>();
			GetDirectoryListAll(retList, basePath, wildCard, style, null);
			return retList.ToArray();
		}
		/// <summary>
		/// At each level, every subfolder is a descent target, and only those matching the patterns
		/// are added to the result. An empty basePath adds nothing, and GetDirectoryList returns no
		/// targets for it, which ends the recursion.
		/// </summary>
		private static void GetDirectoryListAll(List<string> retList, string basePath, string wildCard, FileFolderListResult style, string nowTarget) {
			if(nowTarget == null) {
				nowTarget = string.Empty;
			}
			string[] searchTargetDirs = GetDirectoryList(basePath, style);
			var matchDirs = new List<string>();
			if(basePath.Length != 0) {
				GetDirectoryList(matchDirs, basePath, wildCard.Split(';'), style, null);
			}
			retList.Capacity += matchDirs.Count;
			foreach(var dirName in matchDirs) {
				retList.Add(nowTarget + dirName);
			}
			if(style == FileFolderListResult.Full) {
				foreach(var dirName in searchTargetDirs) {
					GetDirectoryListAll(retList, basePath + dirName + Path.DirectorySeparatorChar, wildCard, style, nowTarget + dirName + Path.DirectorySeparatorChar);
				}
			} else {
				foreach(var dirName in searchTargetDirs) {
					GetDirectoryListAll(retList, dirName, wildCard, style, null);
				}
			}
		}
		
		/// <summary>
		/// Returns the index of the first space outside double quotes, or -1 if there is none. For
		/// the input "a b" c, including its quotes, the result is 5, because the space inside the
		/// quotes is skipped.
		/// </summary>
		public static int IndexOfSpace(string path) {
			bool quote = false;
			int ret = -1;
			for(int i = 0; i < path.Length && ret == -1; ++i) {
				switch(path[i]) {
					case ' ':
						if(!quote)
							ret = i;
						break;
					case '"':
						quote = !quote;
						break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Filled one key at a time by GetSpecialPath and never cleared.
		/// </summary>
		private static Dictionary<SpecialPaths, string> specialFolders = new Dictionary<SpecialPaths, string>();
		public enum SpecialPaths {
			Windows,
			WindowsSystem,
			Desktop,
			Documents,
			Pictures,
			Musics,
			Temp,
			UserStartup,
			StartMenu,
			UserProgramsMenu,
			ProgramFiles,
			ApplicationData,
			CommonApplicationData,
		}
		/// <summary>
		/// The first lookup of each kind is cached, including an empty string when GetFolderPath
		/// finds no such folder. A value outside the enum returns null and is not cached.
		/// </summary>
		public static string GetSpecialPath(SpecialPaths type) {
			string path;
			if(!specialFolders.TryGetValue(type, out path)) {
				switch(type) {
				case SpecialPaths.Windows:
					path = Environment.ExpandEnvironmentVariables(@"%windir%");
					break;
				case SpecialPaths.WindowsSystem:
					path = Environment.SystemDirectory;
					break;
				case SpecialPaths.ProgramFiles:
					path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
					break;
				case SpecialPaths.StartMenu:
					path = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
					break;
				case SpecialPaths.UserStartup:
					path = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
					break;
				case SpecialPaths.UserProgramsMenu:
					path = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
					break;
				case SpecialPaths.Desktop:
					path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
					break;
				case SpecialPaths.Documents:
					path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
					break;
				case SpecialPaths.Pictures:
					path = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
					break;
				case SpecialPaths.Musics:
					path = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
					break;
				case SpecialPaths.ApplicationData:
					path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
					break;
				case SpecialPaths.CommonApplicationData:
					path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					break;
				case SpecialPaths.Temp:
					path = System.IO.Path.GetTempPath();
					break;
				default:
					return null;
				}
				specialFolders[type] = path;
			}
			return path;
		}

		/// <summary>
		/// Built on the first IsSystemPath call, after which the special paths are not looked up
		/// again.
		/// </summary>
		private static string[] publicPath = null;
		private static string[] criticalPath = null;
		
		/// <summary>
		/// Invalid characters give false. A wildcard segment is reduced to its folder, or to the
		/// current directory when none is left. Paths under any public folder are then false. Next,
		/// a path whose folder equals the first three characters of the system directory (its drive
		/// root, e.g. "C:\") is true. Finally, paths under a critical folder are true. The folder
		/// prefixes are compared ignoring case.
		/// </summary>
		public static bool IsSystemPath(string path) {
			if(publicPath == null) {
				var exepath = Path.GetDirectoryName(GetExecutablePath());
				publicPath = new string[] {
					exepath,
					GetSpecialPath(SpecialPaths.Desktop),
					GetSpecialPath(SpecialPaths.Documents),
					GetSpecialPath(SpecialPaths.Musics),
					GetSpecialPath(SpecialPaths.Pictures),
					GetSpecialPath(SpecialPaths.Temp),
					GetSpecialPath(SpecialPaths.ApplicationData),
					GetSpecialPath(SpecialPaths.CommonApplicationData),
				};
			}
			if(criticalPath == null) {
				criticalPath = new string[] {
					GetSpecialPath(SpecialPaths.Windows),
					GetSpecialPath(SpecialPaths.WindowsSystem),
					GetSpecialPath(SpecialPaths.ProgramFiles),
					GetSpecialPath(SpecialPaths.StartMenu),
					GetSpecialPath(SpecialPaths.UserStartup),
					GetSpecialPath(SpecialPaths.UserProgramsMenu),
				};
			}
			if(!IsValidPath(path)) {
				return false;
			}
			var system32Path = GetSpecialPath(SpecialPaths.WindowsSystem);
			if(IsContainWildcard(Path.GetFileName(path))) {
				path = OnlyDirectory(path);
				if(path.Length == 0) {
					path = Environment.CurrentDirectory;
				}
			}
			// Reached with an empty string when the caller passed "", so an empty path counts as a
			// system path.
			if(string.IsNullOrEmpty(path)) {
				return true;
			}
			var fullPath = Path.GetFullPath(path);
			for(int i = 0; i < publicPath.Length; ++i) {
				if(!string.IsNullOrEmpty(publicPath[i]) && fullPath.StartsWith(publicPath[i], StringComparison.CurrentCultureIgnoreCase)) {
					return false;
				}
			}
			if(!string.IsNullOrEmpty(system32Path) && string.Compare(OnlyDirectory(fullPath), system32Path.Substring(0, 3), true) == 0) {
				return true;
			}
			for(int i = 0; i < criticalPath.Length; ++i) {
				if(!string.IsNullOrEmpty(criticalPath[i]) && fullPath.StartsWith(criticalPath[i], StringComparison.CurrentCultureIgnoreCase)) {
					return true;
				}
			}
			return false;
		}

		public static bool IsAbsolutePath(string path) {
			if(string.IsNullOrEmpty(path)) return false;
			// Only the drive form "X:\" or a "\\" prefix counts; "C:" and "C:/x" return false.
			return (path.Length > 2 && path.Substring(1, 2) == @":\") || path.StartsWith(@"\\");
		}
		internal static bool IsValidPath(string path) {
			// Any character from Path.GetInvalidPathChars makes the path invalid.
			var invalidChars = new string(Path.GetInvalidPathChars());
			for(var i = 0; i < path.Length; ++i) {
				if(invalidChars.IndexOf(path[i]) != -1) return false;
			}
			return true;
		}
	}
}
