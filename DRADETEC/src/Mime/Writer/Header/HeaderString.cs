using System.Text;
using System.Collections;

using DRADETEC.Transfer;

namespace DRADETEC.Writer.Header
{
    /// <summary>
    /// ヘッダー情報を定義するクラス。
    /// This class defines the header information.
    /// </summary>
    public class HeaderString
    {
        /// <summary>
        /// ヘッダーの名前
        /// Name of the header
        /// </summary>
        private string name;

        /// <summary>
        /// Name変数を小文字にしたもの
        /// You lowercase the Name variable
        /// </summary>
        private string code;

        /// <summary>
        /// Data変数
        /// Data variable
        /// </summary>
        private string data;

        /// <summary>
        /// 日本語をエンコードしたもの
        /// You encode the Japanese
        /// </summary>
        private string encodename;

        /// <summary>
        /// Encode済みの文字列。
        /// Already Encode string.
        /// </summary>
        internal string Source
        {
            // Source is the folded header line: "Name: " followed by the encoded value.
            get { return this.name + ": " + this.encodename; }
        }

        /// <summary>
        /// Name変数
        /// Name variable
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Name変数を小文字にしたもの
        /// You lowercase the Name variable
        /// </summary>
        internal string Code
        {
            get
            {
                // Code is cached on first use. The name is set only in the constructors, so the
                // cache stays valid.
                if (this.code == null)
                    this.code = this.name.ToLower();
                return this.code;
            }
        }

        /// <summary>
        /// Data変数
        /// Data variable
        /// </summary>
        public string Data
        {
            get { return this.data; }
        }

        /// <summary>
        /// 日本語をエンコードしたもの
        /// You encode the Japanese
        /// </summary>
        public string EncodeData
        {
            get { return this.encodename; }
        }

        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        /// <param name="Name">名前区分 Name division</param>
        /// <param name="Data">データ Data</param>
        public HeaderString(string Name, string Data)
        {
            this.name = Name;
            this.EncodeSetting(Data, MimeConstants.DefaultEncoding);
        }

        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// "Content-Type" のサンプル
        /// Example of "Content-Type"
        /// new HeaderString("Content-Type", "text/plain; charset=\"iso-2022-jp\"");
        /// </summary>
        /// <param name="Name">名前区分 Name division</param>
        /// <param name="Data">データ Data</param>
        /// <param name="Encoding">エンコードの文字コード Encoding's character code</param>
        public HeaderString(string Name, string Data, string EncodeCharset)
        {
            Encoding Encoding = Encoding.GetEncoding(EncodeCharset);
            this.name = Name;
            this.EncodeSetting(Data, Encoding);
        }

        /// <summary>
        /// MIMEテキストにエンコードして、ヘッダーに登録する
        /// Encode in MIME text, and registered in the header
        /// </summary>
        /// <param name="Data">データ Data</param>
        /// <param name="Encoding">文字コード Character encoding</param>
        internal void EncodeSetting(string Data, Encoding Encoding)
        {
            // The stored Data has CR and LF removed.
            this.data = Data.Replace("\r", string.Empty).Replace("\n", string.Empty);
            ArrayList buf = new ArrayList();
            // The room per line is 72 minus the name, its ": " and one more char. For example,
            // "Subject" gives 72 - 7 - 3 = 62.
            buf.AddRange(HeaderString.HeaderEncode(this.data, 72 - this.name.Length - 3, Encoding));
            string[] encodeString = (string[])buf.ToArray(typeof(string));
            // Continuation lines start with CRLF and a space, which folds the header.
            this.encodename = string.Join(MimeConstants.NewLine + " ", encodeString);
        }

        /// <summary>
        /// MIMEエンコードを実行する
        /// Executes the MIME encoding
        /// </summary>
        /// <param name="Source">データ Data</param>
        /// <returns>MIMEエンコードされた文字列 MIME string which has already been encoded</returns>
        internal static string MIMEEncode(string Source, Encoding Encoding)
        {
            // Produces "=?charset?B?base64?=" using the encoding's web name. An empty string gives
            // an empty string, not an empty encoded word.
            if (0 < Source.Length)
            {
                return "=?" + Encoding.WebName + "?" + "B" + "?" + encode.Encode(Encoding.GetBytes(Source)) + "?=";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// ヘッダーのエンコードを実行する
        /// It performs encoding of header
        /// </summary>
        /// <param name="StartLength">開始行数 Starting line</param>
        /// <param name="StringLength">1行の最大長 The maximum length of one line</param>
        /// <param name="Source">文字列 Character string</param>
        /// <param name="Encoding">文字コード Character encoding</param>
        /// <returns>エンコードした文字列 Encoded string</returns>
        public static string[] HeaderEncode(string Source, int MaxLength, string EncodeCharset)
        {
            Encoding Encoding = Encoding.GetEncoding(EncodeCharset);
            return HeaderEncode(Source, MaxLength, Encoding);
        }

        /// <summary>
        /// ヘッダーのエンコードを実行する
        /// </summary>
        /// <param name="StartLength">開始行数 Starting line</param>
        /// <param name="StringLength">1行の最大長 The maximum length of one line</param>
        /// <param name="Source">文字列 Character string</param>
        /// <param name="Encoding">文字コード Character encoding</param>
        /// <returns>エンコードした文字列 Encoded string</returns>
        public static string[] HeaderEncode(string Source, int MaxLength)
        {
            return HeaderEncode(Source, MaxLength, MimeConstants.DefaultEncoding);
        }

        /// <summary>
        /// ヘッダーのエンコードを実行する
        /// It performs encoding of header
        /// </summary>
        /// <param name="MaxLength">1行の最大長 The maximum length of one line</param>
        /// <param name="Source">文字列 Character string</param>
        /// <param name="Encoding">文字コード Character encoding</param>
        /// <returns>エンコードした文字列 Encoded string</returns>
        internal static string[] HeaderEncode(string Source, int MaxLength, Encoding Encoding)
        {
            // Null or empty input gives no lines.
            if (Source == null || Source.Length == 0)
                return new string[0];

            ArrayList ExList = new ArrayList();
            // Words are split on single spaces. Consecutive spaces give empty words, which
            // NextJoin merges into a neighbour.
            foreach (string s in Source.Split(' '))
            {
                ExList.Add(new ExString(s, Encoding));
            }

            ArrayList JoinList = new ArrayList();
            // Each word except the last may hand its text to the next word and become empty; only
            // non-empty words go on. For example, "abc def 日本 語" becomes "abc def" and "日本 語".
            for (int i = 0; i < ExList.Count - 1; i++)
            {
                ExString now = (ExString)ExList[i];
                now.NextJoin((ExString)ExList[i + 1]);
                if (now.Source.Length != 0)
                    JoinList.Add(now);
            }
            // The last word is always kept, because it absorbs the runs merged into it.
            JoinList.Add(ExList[ExList.Count - 1]);

            ArrayList ByteList = new ArrayList();
            // Pieces are cut to MaxLength - 2. The first piece of a word only gets the room left
            // on the current line.
            int len = MaxLength - 2;
            int startLength = len;
            foreach (ExString item in JoinList)
            {
                ExString[] sub = item.CutString(len, startLength);
                ByteList.AddRange(sub);
                // This is the room left on the line after the last piece. For example, len 60 and
                // a last piece of 40 chars leave 20 for the next word's first piece.
                startLength = len - sub[sub.Length - 1].Data.Length;
            }

            ArrayList result = new ArrayList();
            string line = string.Empty;
            ExString old = null;
            foreach (ExString s in ByteList)
            {
                // Pieces are joined with a space. A new line starts when the next piece would push
                // the line past MaxLength, but a piece longer than that still goes alone on its
                // own line.
                if (MaxLength < line.Length + s.Data.Length && 0 < line.Length)
                {
                    result.Add(line);
                    if (old == null || old.JISWord == s.JISWord)
                        line = s.Data;
                    else
                        line = s.Data;
                }
                else
                {
                    if (0 < line.Length)
                        line += " ";
                    line += s.Data;
                }
                old = s;
            }
            // A line is kept only when non-empty, so the result never holds empty strings.
            if (0 < line.Length)
                result.Add(line);
            return (string[])result.ToArray(typeof(string));
        }

        /// <summary>
        /// MIMEエンコード用のテーブル
        /// Table for MIME encoding
        /// </summary>
        internal static ITransferEncoding encode = new Base64Encoding();

        /// <summary>
        /// 日本語のクラス
        /// Japanese class
        /// </summary>
        private class ExString
        {
            /// <summary>
            /// 日本語の文字列
            /// Japanese string
            /// </summary>
            private string source;

            /// <summary>
            /// 日本語の文字列
            /// Japanese string
            /// </summary>
            public string Source
            {
                get { return this.source; }
            }

            /// <summary>
            /// エンコード済みの文字列
            /// Already encodeding string
            /// </summary>
            private string data;

            /// <summary>
            /// 文字コード
            /// Character code
            /// </summary>
            private Encoding encoding;

            /// <summary>
            /// 日本語か判定する
            /// Determines whether Japanese
            /// </summary>
            public bool JISWord;

            /// <summary>
            /// エンコード済みの文字列
            /// Already encodeding string
            /// </summary>
            public string Data
            {
                get
                {
                    if (this.data == null)
                    {
                        // The encoded form is built on first use and cached. Words that need no
                        // encoding are returned as they are.
                        if (this.JISWord)
                            this.data = HeaderString.MIMEEncode(this.source, encoding);
                        else
                            this.data = this.source;
                    }
                    return this.data;
                }
            }

            /// <summary>
            /// 日本語かどうかと文字コードの設定
            /// Is Japanese and setting of the character code
            /// </summary>
            /// <param name="s">日本語の文字列 Japanese string</param>
            /// <param name="Encoding">文字コード Character code</param>
            public ExString(string s, Encoding Encoding)
            {
                this.source = s;
                this.encoding = Encoding;
                // A word needs encoding when its byte count in the default charset differs from
                // its length. ASCII is one byte per char there, while other text adds escape
                // bytes. The passed encoding is only used to build encoded words.
                this.JISWord = !(MimeConstants.DefaultEncoding.GetByteCount(this.source) == this.source.Length);
            }

            /// <summary>
            /// 次のExStringオブジェクトにくっ付けるかの処理
            /// To treatment whether stuck to the next ExString object
            /// </summary>
            /// <param name="next">次のExStringオブジェクト The next ExString object</param>
            public void NextJoin(ExString next)
            {
                // An empty next word, from two spaces in a row, takes this word plus a trailing
                // space and this word's kind, which keeps the double space.
                if (next.Source.Length == 0)
                {
                    next.source = this.source + " ";
                    next.JISWord = this.JISWord;
                    this.source = string.Empty;
                    return;
                }

                // Two words of the same kind merge into next with a space, and this word becomes
                // empty and is dropped. Mixed kinds stay apart, so ASCII words stay readable
                // between encoded words.
                if (JISWord && next.JISWord)
                {
                    next.source = this.source + " " + next.source;
                    this.source = string.Empty;
                    return;
                }

                if (!JISWord && !next.JISWord)
                {
                    next.source = this.source + " " + next.source;
                    this.source = string.Empty;
                    return;
                }
            }

            /// <summary>
            /// 文字列の部分切りだしの処理
            /// Subtraction of the character string
            /// </summary>
            /// <param name="MaxByte">最大文字数 The maximum number of characters</param>
            /// <param name="StartLength">一行に表示する最大の文字列の長さ Length of the maximum string to be displayed in one line</param>
            /// <returns>切り出した文字列 A string cut out</returns>
            public ExString[] CutString(int MaxByte, int StartLength)
            {
                // Plain words are never split, even when longer than a line.
                if (!this.JISWord)
                {
                    ExString[] ret = { this };
                    return ret;
                }
                int limit = StartLength;
                ArrayList result = new ArrayList();
                string sub = string.Empty;

                string text = this.source;
                for (int i = 0; i < text.Length; i++)
                {
                    char ch = text[i];
                    // The piece grows one char at a time until its encoded word would pass limit.
                    // The first piece uses StartLength and later pieces use MaxByte.
                    if (limit < HeaderString.MIMEEncode(sub + ch.ToString(), this.encoding).Length)
                    {
                        ExString item = new ExString(sub, this.encoding);
                        item.JISWord = this.JISWord;
                        // If the first char already overflows StartLength, no empty piece is
                        // emitted; the cut only moves to the full line limit.
                        if (0 < sub.Length)
                            result.Add(item);
                        sub = string.Empty;
                        limit = MaxByte;
                    }
                    sub += ch.ToString();
                }
                if (0 < sub.Length)
                {
                    ExString item = new ExString(sub, this.encoding);
                    item.JISWord = this.JISWord;
                    result.Add(item);
                }
                return (ExString[])result.ToArray(typeof(ExString));
            }
        }
    }
} // DRADETEC.Writer.Header
