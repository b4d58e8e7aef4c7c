/*
 * Stores one header: its name, its folded value lines and a chain of later headers with the same
 * name. Data decodes encoded words lazily and caches the result, while SourceData rebuilds the raw
 * text on each read. Changing a join string or the decode charset clears the cache and pushes the
 * new value down the chain.
 */
using System.Text.RegularExpressions;
using System.Text;
using DRADETEC.Transfer;

namespace DRADETEC.Reader.Header
{
	/// <summary>
	/// ヘッダ内の１行を格納するクラス
	/// </summary>
	public class HeaderString
	{
		private string _Name;
		private string _LowerName;
		private string _Data;
		private string[] lines;

		/// <summary>
		/// The next header of the same name, appended through HeaderCollection.AddHeader; null at
		/// the end of the chain.
		/// </summary>
		private HeaderString next;

		private string _l_;
		private string _t_;
		private string _dec_;


		/// <summary>
		/// HeaderDecode()で使用する、エンコードされた語をデコードする。
		/// </summary>
		public string DecodeCharset
		{
			get
			{
				return this._dec_;
			}
			set
			{
				this._dec_ = value;
				reset();
				if (next != null)
				{
					next.DecodeCharset = value;
				}
			}
		}

		/// <summary>
		/// ヘッダ行を結合するときの文字列
		/// </summary>
		public string LineJoinString
		{
			get
			{
				return this._l_;
			}
			set
			{
				this._l_ = value;
				reset();
				if (next != null)
				{
					next.LineJoinString = value;
				}
			}
		}

		/// <summary>
		/// ヘッダ項目を結合するときに間に入る文字列
		/// </summary>
		public string RecordJoinString
		{
			get
			{
				return this._t_;
			}
			set
			{
				this._t_ = value;
				reset();
				if (next != null)
				{
					next.RecordJoinString = value;
				}
			}
		}

		internal string LowerName
		{
			get
			{
				if (_LowerName == null)
				{
					_LowerName = _Name.ToLower();
				}
				return this._LowerName;
			}
		}

		/// <summary>
		/// ヘッダの名前を取得する。
		/// </summary>
		public string Name
		{
			get
			{
				return this._Name;
			}
		}

		/// <summary>
		/// ヘッダの値を取得する。
		/// </summary>
		public string Data
		{
			get
			{
				if (this._Data == null)
				{
					if (next == null)
					{
						// Lines are joined with LineJoinString, empty by default, then decoded; a
						// chained header's Data follows after RecordJoinString, a tab by default.
						this._Data = HeaderDecode(string.Join(_l_, lines), _dec_);
					}
					else
					{
						this._Data = HeaderDecode(string.Join(_l_, lines), _dec_) + _t_ + next.Data;
					}
				}
				return this._Data;
			}
		}

		/// <summary>
		/// ヘッダの値（テキスト原文）を取得する。
		/// </summary>
		public string SourceData
		{
			get
			{
				if (next == null)
				{
					return string.Join(_l_, lines);
				}
				else
				{
					return string.Join(_l_, lines) + _t_ + next.SourceData;
				}
			}
		}

		internal HeaderString(string header)
		{
			this._l_ = string.Empty;
			this._t_ = "\t";
			this._dec_ = null;
			this._Data = null;
			this.next = null;
			this._LowerName = null;
			lines = new string[1];
			// MailHelpers.SplitHeader is given ':' as the separator and fills the name and the
			// first value line.
			MailHelpers.SplitHeader(ref header, ':', out _Name, out lines[0]);
		}

		/// <summary>
		/// Each continuation line reallocates the array one element larger; the Data cache is not
		/// cleared here, so a value read earlier stays cached.
		/// </summary>
		internal void AppendLine(string value)
		{
			string[] oldLines = lines;
			lines = new string[lines.Length + 1];
			oldLines.CopyTo(lines, 0);
			lines[lines.Length - 1] = value;
		}

		internal void Append(HeaderString value)
		{
			if (next == null)
			{
				next = value;
				return;
			}
			next.Append(value);
		}

		private void reset()
		{
			_Data = null;
			if (next != null)
			{
				next.reset();
			}
		}

		private static Regex _ptnHeadDecodeSep = new Regex(@"(=\?[^\?]*\?[^\?]*\?[^\?]*\?=)", RegexOptions.Compiled);

		/// <summary>
		/// 指定した値をBase64やquoted-printableでエンコードされている語をデコードする。
		/// </summary>
		/// <param name="Source">デコードするテキスト</param>
		/// <returns>デコードされたテキスト</returns>
		public static string HeaderDecode(string Source)
		{
			return HeaderDecode(Source, null);
		}
		/// <summary>
		/// 指定した値をBase64やquoted-printableでエンコードされている語をデコードする。
		/// </summary>
		/// <param name="Source">デコードするテキスト</param>
		/// <param name="DecodeCharset">デコードする文字種</param>
		/// <returns>デコードされたテキスト</returns>
		public static string HeaderDecode(string Source, string DecodeCharset)
		{
			string rtn = string.Empty;
			// The pattern's capture group makes Split keep each encoded word as its own element
			// between the plain text pieces.
			string[] lines = _ptnHeadDecodeSep.Split(Source);
			foreach (string line in lines)
			{
				// Whitespace-only pieces are dropped, which removes the space between two adjacent
				// encoded words.
				if (line.Trim().Length == 0)
				{
					continue;
				}
				if (!line.StartsWith("=?"))
				{
					// Plain text passes through ASCII bytes, so characters outside ASCII become
					// '?' before MimeConstants.DefaultEncoding reads them.
					rtn += MimeConstants.DefaultEncoding.GetString(Encoding.ASCII.GetBytes(line));
					continue;
				}

				// =?エンコード時のcharset?エンコード方法（QかB）?エンコードされた文字列?= の形式と想定
				string[] words = line.Split('?');
				// Example: "=?utf-8?Q?a_b?=" splits into "=", "utf-8", "Q", "a_b" and "=", so
				// words[1] is the charset, words[2] the method and words[3] the text.
				if (words.Length < 4)
				{
					rtn += line;
					continue;
				}
				string t;
				// A non-null DecodeCharset overrides the charset named inside the word.
				if (DecodeCharset != null)
				{
					t = DecodeCharset;
				}
				else
				{
					t = words[1];
				}
				string cs = words[2];
				string ss = words[3];

				ITransferEncoding dec;
				switch (cs.ToLower())
				{
					case "b":
						dec = new Base64Encoding();
						break;
					case "q":
						dec = new QuotedPrintableEncoding();
						// In a Q encoded word "_" stands for a space (RFC 2047 4.2).
						ss = ss.Replace('_', ' ');
						break;
					default:
						dec = new NullEncoding();
						break;
				}

				rtn += EncodedWordDecoder.GetText(t, dec.Decode(Encoding.ASCII.GetBytes(ss)), line);
			}
			return rtn;
		}
	}
}
