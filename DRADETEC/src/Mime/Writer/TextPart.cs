using System.IO;
using System.Text;

using DRADETEC.Transfer;
using DRADETEC.Writer.Header;

namespace DRADETEC.Writer
{
    /// <summary>
    /// メール要件のテキストクラス。
    /// The text class of the mail requirements.
    /// </summary>
    public class TextPart : IPart
    {
        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        public TextPart()
            : this(string.Empty, Charsets.JIS, ContentTransferEncodings.Auto)
        { }

        /// <summary>
        /// 本文の初期化
        /// Initialization of text
        /// </summary>
        public TextPart(string Text)
            : this(Text, Charsets.JIS, ContentTransferEncodings.Auto)
        { }

        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        /// <param name="Charset">文字セット</param>
        public TextPart(string Text, Charsets Charset)
            : this(Text, Charset, ContentTransferEncodings.Auto)
        { }

        /// <summary>
        /// Charsetはデフォルトで、JIS。ContentTransferEncodingは7bitがデフォルト。
        /// Charset is by default, JIS. ContentTransferEncoding is the default 7bit.
        /// </summary>
        public TextPart(string Text, Charsets Charset, ContentTransferEncodings ContentTransferEncoding)
        {
            // Header must exist before the Charset and ContentTransferEncoding setters run, since
            // both add headers. ContentTransferEncoding is set last so that Auto picks the encoder
            // from the charset already set.
            this.Text = Text;
            this.Header = new HeaderCollection();
            this.Charset = Charset;
            this.ContentTransferEncoding = ContentTransferEncoding;
        }

        /// <summary>
        /// エンコードの種類
        /// Type of encoding
        /// </summary>
        public ContentTransferEncodings ContentTransferEncoding
        {
            get { return this.contentTransferEncoding; }
            set
            {
                this.contentTransferEncoding = value;
                // Auto chooses by charset: Base64 for Shift_JIS and UTF-8, 7bit for JIS.
                switch (this.contentTransferEncoding)
                {
                    case ContentTransferEncodings.Bit7:
                        this.encode = new SevenBitEncoder();
                        break;
                    case ContentTransferEncodings.Bit8:
                        this.encode = new EightBitEncoding();
                        break;
                    case ContentTransferEncodings.BASE64:
                        this.encode = new Base64Encoding();
                        break;
                    case ContentTransferEncodings.QuotedPrintable:
                        this.encode = new QuotedPrintableEncoding();
                        break;
                    case ContentTransferEncodings.Auto:
                        this.encode = this.GetEncode(this.charset);
                        break;
                }
                // Replaces any earlier Content-Transfer-Encoding header, because HeaderCollection
                // keeps one header per name.
                this.Header.Add("Content-Transfer-Encoding", this.encode.Description);
            }
        }

        /// <summary>
        /// ヘッダーのコレクション
        /// Collection of Header
        /// </summary>
        public HeaderCollection Headers
        {
            get { return this.Header; }
        }

        /// <summary>
        /// 本文
        /// Main text
        /// </summary>
        public string MainText
        {
            get { return this.Text; }
            // Setting the text changes no header. The text is encoded only when the body stream is
            // built.
            set { this.Text = value; }
        }

        /// <summary>
        /// 文字セット
        /// Character set
        /// </summary>
        public Charsets Charset
        {
            get { return this.charset; }
            set
            {
                this.charset = value;
                // Content-Type is replaced. Values other than ShiftJIS and UTF8 fall back to
                // iso-2022-jp.
                switch (this.charset)
                {
                    case Charsets.ShiftJIS:
                        this.Header.Add("Content-Type", "text/plain;" + MimeConstants.ParameterSeparator + "charset=Shift_JIS");
                        break;
                    case Charsets.UTF8:
                        this.Header.Add("Content-Type", "text/plain;" + MimeConstants.ParameterSeparator + "charset=utf-8"); break;
                    case Charsets.JIS:
                    default:
                        this.Header.Add("Content-Type", "text/plain;" + MimeConstants.ParameterSeparator + "charset=iso-2022-jp"); break;
                }

                // An explicit transfer encoding is kept across charset changes; only Auto chooses
                // again.
                if (this.contentTransferEncoding == ContentTransferEncodings.Auto)
                {
                    this.encode = this.GetEncode(this.charset);
                    this.Header.Add("Content-Transfer-Encoding", this.encode.Description);
                }
            }
        }

        /// <summary>
        /// 本文のストリーム情報を返す。
        /// It returns the stream information of the body.
        /// </summary>
        /// <returns>本文のストリーム Stream of the body</returns>
        public Stream GetBodyStream()
        {
            MemoryStream stream = new MemoryStream();
            Encoding charEncode;
            switch (this.charset)
            {
                case Charsets.ShiftJIS:
                    charEncode = Encoding.GetEncoding("sjis");
                    break;
                case Charsets.UTF8:
                    charEncode = Encoding.GetEncoding("utf-8");
                    break;
                case Charsets.JIS:
                default:
                    charEncode = Encoding.GetEncoding("iso-2022-jp");
                    break;
            }
            BinaryWriter writer = new BinaryWriter(stream);
            // The text goes first to charset bytes, then through the transfer encoding. Lines are
            // wrapped only if the encoder does so; they end in CRLF, also where the text has LF alone.
            writer.Write(this.encode.MailEncodeByte(charEncode.GetBytes(this.Text.Replace("\r\n", "\n").Replace("\n", MimeConstants.NewLine))));
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Charsetによってエンコードの方式を自動で取得する処理
        /// Process of automatically acquire a method of encoding by Charset
        /// </summary>
        /// <param name="Charset">文字セット Character set</param>
        /// <returns>エンコードのオブジェクト Encoding object</returns>
        private ITransferEncoding GetEncode(Charsets Charset)
        {
            // Shift_JIS and UTF-8 produce bytes above 0x7F, so they are sent as Base64.
            // ISO-2022-JP stays within 7 bits and is sent as is.
            switch (Charset)
            {
                case Charsets.ShiftJIS:
                case Charsets.UTF8:
                    return new Base64Encoding();
                case Charsets.JIS:
                default:
                    return new SevenBitEncoder();
            }
        }

        /// <summary>
        /// 本文
        /// Main text
        /// </summary>
        private string Text;

        /// <summary>
        /// 文字セット
        /// Character set
        /// </summary>
        private Charsets charset;

        /// <summary>
        /// エンコードの方式
        /// Method of encoding
        /// </summary>
        private ITransferEncoding encode;

        /// <summary>
        /// エンコードの種類
        /// Type of encoding
        /// </summary>
        private ContentTransferEncodings contentTransferEncoding;

        /// <summary>
        /// ヘッダーのコレクション
        /// Collection of Header
        /// </summary>
        private HeaderCollection Header;
    }
} // DRADETEC.Writer
