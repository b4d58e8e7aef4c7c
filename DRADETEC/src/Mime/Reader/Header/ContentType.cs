/*
 * Parses one part's Content-Type, Content-Transfer-Encoding and Content-Disposition headers from a
 * MailReader's header collection into read-only values. The constructor runs the three parsers in
 * turn, and each returns early when its header is missing or does not match, leaving the field
 * defaults in place. Parameters are split with one shared regex and gathered in a ParameterList,
 * so RFC 2231 sections such as name*0 and name*1 are joined and decoded before being stored.
 */
using System.Text.RegularExpressions;

namespace DRADETEC.Reader.Header
{
	/// <summary>
	/// Content-Typeを抽出し保持する。
	/// </summary>
	public class ContentType
	{
		#region プロパティ

		/// <summary>
		/// Content-Typeの大分類を取得する。
		/// </summary>
		public MIMETypes Types
		{
			get
			{
				return this._Type;
			}
		}

		/// <summary>
		/// Content-Typeの小分類を取得する。
		/// </summary>
		public string SubType
		{
			get
			{
				return this._SubType;
			}
		}

		/// <summary>
		/// Content-Typeのcharset属性を取得する。
		/// </summary>
		public string Charset
		{
			get
			{
				return this._Charset;
			}
		}

		/// <summary>
		/// Content-Typeのboundary属性を取得する。
		/// </summary>
		public string Boundary
		{
			get
			{
				return this._Boundary;
			}
		}

		/// <summary>
		/// Content-Typeのname属性を取得する。
		/// </summary>
		public string Name
		{
			get
			{
				return this._Name;
			}
		}

		/// <summary>
		/// Content-Transfer-Encodingヘッダの取得する。
		/// </summary>
		public string Encoding
		{
			get
			{
				return this._Encoding;
			}
		}

		/// <summary>
		/// Content-Dispositionの値を取得する。
		/// </summary>
		internal string Disposition
		{
			get
			{
				return this._Dispo;
			}
		}

		/// <summary>
		/// Content-Typeのfilename属性を取得する。
		/// </summary>
		public string FileName
		{
			// Falls back from the Content-Disposition filename to the Content-Type name, then to a
			// fixed default label, so it never returns null.
			get
			{
				if (this._FileName == null)
				{
					if (this._Name == null)
					{
						return "添付ファイル";
					}
					return this._Name;
				}
				return this._FileName;
			}
		}

		/// <summary>
		/// Content-TypeのPartial番号を取得する。
		/// </summary>
		public int PartialNumber
		{
			get
			{
				return this._PartialNumber;
			}
		}

		/// <summary>
		/// Content-Typeの総Partial数を取得する。
		/// </summary>
		public int PartialTotal
		{
			get
			{
				return this._PartialTotal;
			}
		}

		/// <summary>
		/// Content-Typeのid属性を取得する。
		/// </summary>
		public string PartialID
		{
			get
			{
				return this._PartialID;
			}
		}

		#endregion

		/// <summary>
		/// MIMEの要素を表す列挙型
		/// </summary>
		public enum MIMETypes
		{
			/// <summary>
			/// テキスト形式のファイル或いは、本文
			/// </summary>
			Text,
			/// <summary>
			/// アプリケーション形式のファイル。
			/// </summary>
			Application,
			/// <summary>
			/// イメージ形式のファイル。
			/// </summary>
			Image,
			/// <summary>
			/// オーディオ形式のファイル。
			/// </summary>
			Audio,
			/// <summary>
			/// ビデオ形式のファイル。
			/// </summary>
			Video,
			/// <summary>
			/// モデル形式のファイル。
			/// </summary>
			Model,
			/// <summary>
			/// Mail形式のファイル。
			/// </summary>
			Message,
			/// <summary>
			/// 複合形式のファイル
			/// </summary>
			Multipart,
			/// <summary>
			/// 未対応
			/// </summary>
			Unsupporting
		}

		/// <summary>
		/// Stays at the first enum member, Text, when there is no Content-Type header or it has no
		/// slash.
		/// </summary>
		private MIMETypes _Type;
		private string _SubType = "";
		private string _Charset = MimeConstants.CharsetName;
		private string _Boundary;
		private string _Name;
		private string _Encoding = "7bit";
		private string _Dispo;
		private string _FileName;
		private int _PartialNumber;
		private int _PartialTotal;
		private string _PartialID;

		// 正規表現
		private static Regex _ptnRtnSep = new Regex(@"(?<Type>[^/]+)/(?<SubType>[^;]+)(;(?<Data>.*))?", RegexOptions.Compiled);
		private static Regex _ptnRtnContDiso = new Regex(@" *(?<ATTACHMENT>[^;]*) *; *(?<PRAMETER>.*) *", RegexOptions.Compiled);
		/// <summary>
		/// Matches one parameter: a name, an optional *N section number and an optional trailing *
		/// marking an encoded value. Then comes either an unquoted value up to ';' or a quoted one
		/// that may contain backslash-escaped quotes; every match must end in ';', which is why
		/// callers append one.
		/// </summary>
		private static Regex _ptnRtnCTSep = new Regex(@" *(?<Name>[^*=]+)(\*(?<NUMBER>[\d]+))?(?<LUNG>\*)?=(((?<SubData>[^"";]*))|([\t ]*""(?<SubData>([^""]|([^\\](\\\\)*\\""))*)""));", RegexOptions.Compiled);

		internal ContentType(MailReader Reader)
		{
			this.type(Reader);
			this.encode(Reader);
			this.contDiso(Reader);
		}

		private void type(MailReader Reader)
		{
			HeaderString content_type = Reader.HeaderCollection.HeaderItem("Content-Type");
			if (content_type == null)
			{
				return;
			}
			// Example: text/plain; charset="utf-8" gives Type text, SubType plain and Data '
			// charset="utf-8"', from which the charset parameter yields utf-8.
			Match m = _ptnRtnSep.Match(content_type.SourceData);
			if (!m.Success)
			{
				return;
			}
			switch (m.Groups["Type"].Value.ToLower())
			{
				case "text":
					this._Type = MIMETypes.Text;
					break;
				case "application":
					this._Type = MIMETypes.Application;
					break;
				case "image":
					this._Type = MIMETypes.Image;
					break;
				case "audio":
					this._Type = MIMETypes.Audio;
					break;
				case "video":
					this._Type = MIMETypes.Video;
					break;
				case "model":
					this._Type = MIMETypes.Model;
					break;
				case "message":
					this._Type = MIMETypes.Message;
					break;
				case "multipart":
					this._Type = MIMETypes.Multipart;
					break;
				default:
					this._Type = MIMETypes.Unsupporting;
					break;
			}
			this._SubType = m.Groups["SubType"].Value;
			string data = m.Groups["Data"].Value;

			// 分解
			m = _ptnRtnCTSep.Match(data.Replace('\t',' ') + ";");
			// Tabs were turned into spaces so the pattern's leading spaces absorb them instead of
			// leaving them in the parameter name.
			ParameterList ll = new ParameterList();
			while (m.Success)
			{
				// A missing section number counts as 0, so a plain name=value parameter becomes a
				// single section.
				int i = m.Groups["NUMBER"].Value.Length != 0 ? int.Parse(m.Groups["NUMBER"].Value) : 0;
				bool b = m.Groups["LUNG"].Value.Equals("*");
				ParameterValue li = new ParameterValue(i, b, m.Groups["SubData"].Value);
				ll.AddData(m.Groups["Name"].Value, li);
				m = m.NextMatch();
			}

			// This AddData overload only looks a name up: it returns the decoded value when
			// present and the current field otherwise, so defaults survive.
			this._Charset = ll.AddData("charset", this._Charset);
			this._Boundary = ll.AddData("boundary", this._Boundary);
			this._Name = ll.AddData("name", this._Name);
			// Only for a partial subtype; int.Parse throws on a non-numeric number or total, and
			// that exception leaves the constructor.
			if (this._SubType.ToLower().Equals("partial"))
			{
				this._PartialNumber = int.Parse(ll.AddData("number", "0"));
				this._PartialTotal = int.Parse(ll.AddData("total", "0"));
				this._PartialID = ll.AddData("id", this._PartialID);
			}
		}

		private void encode(MailReader Reader)
		{
			string Encode = Reader.HeaderCollection["Content-Transfer-Encoding"];
			if (Encode == null)
			{
				return;
			}
			// Stored as the decoded header text, without trimming or changing case.
			this._Encoding = Encode;

		}
		private void contDiso(MailReader Reader)
		{
			HeaderString content_diso = Reader.HeaderCollection.HeaderItem("Content-Disposition");
			if (content_diso == null)
			{
				return;
			}
			// The pattern needs a ';', so a disposition with no parameters, such as a bare
			// attachment, does not match and Disposition stays null.
			Match m = _ptnRtnContDiso.Match(content_diso.SourceData);
			if (!m.Success)
			{
				return;
			}
			this._Dispo = m.Groups["ATTACHMENT"].Value;

			// 分解
			m = _ptnRtnCTSep.Match(m.Groups["PRAMETER"].Value + ";");
			ParameterList ll = new ParameterList();
			while (m.Success)
			{
				int i = m.Groups["NUMBER"].Value.Length != 0 ? int.Parse(m.Groups["NUMBER"].Value) : 0;
				bool b = m.Groups["LUNG"].Value.Equals("*");
				ParameterValue li = new ParameterValue(i, b, m.Groups["SubData"].Value);
				// Trimmed so spaces around the name do not stop a lookup such as filename from
				// matching.
				ll.AddData(m.Groups["Name"].Value.Trim(), li);
				m = m.NextMatch();
			}

			this._FileName = ll.AddData("filename", this._FileName);
		}
	}
}
