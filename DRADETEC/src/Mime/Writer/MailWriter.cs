using System;
using System.IO;
using System.Text;

using DRADETEC.Transfer;
using DRADETEC.Writer.Header;

namespace DRADETEC.Writer
{
    /// <summary>
    /// SMTP規格のメッセージを作成する処理を定義するクラス。
    /// This class defines the process of generating a message of SMTP standard
    /// </summary>
    public class MailWriter : IMailWriter
    {
        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        public MailWriter()
        {
            // The order added here is the output order: From, To, Message-ID, Date and
            // MIME-Version, then body headers whose names are new.
            this.ToAddressList = new MailAddressCollection();
            this.Headers = new HeaderCollection();
            this.Headers.Add("From", string.Empty);
            this.Headers.Add("To", string.Empty);
            this.Headers.Add("Message-ID", this.MessageIDCreate());
            this.Headers.Add("Date", this.CreateDateTime());
            this.Headers.Add("MIME-Version", "1.0");
            this.body = new TextPart();
            this.addressValidate = true;
        }

        /// <summary>
        /// メールアドレスの自動的なバリデーションを実行するか
        /// Whether to execute automatic validation of the email address
        /// </summary>
        public bool MailAddressValidate
        {
            get { return this.addressValidate; }
            set 
            { 
                this.addressValidate = value;
                // Keeps the recipient list's check in step with the sender's.
                this.ToAddressList.ValidateAddresses = value;
            }
        }

        /// <summary>
        /// Mailのエンコード情報。
        /// Character encoding of the mail.
        /// </summary>
        internal static string DefaultCharsetName = "iso-2022-jp";

        /// <summary>
        /// 送信者のメールアドレス
        /// The mail address of the sender
        /// </summary>
        public string FromAddress
        {
            get { return this.from; }
            set
            {
                // With validation on, a string that does not match the address pattern throws and
                // the old value stays. A null value throws from Regex.IsMatch.
                if (this.addressValidate && !MailAddressCollection.IsAddressPattern(value))
                    throw new StringIsNotMailAddressException("設定した文字列[" + value + "]はメールアドレスとして認識できません。");
                this.from = value;
            }
        }

        /// <summary>
        /// 受信者のメールアドレス。
        /// </summary>
        public MailAddressCollection ToAddressList { get; private set; }

        /// <summary>
        /// ヘッダー情報
        /// Header information
        /// </summary>
        public HeaderCollection Headers { get; private set; }

        /// <summary>
        /// 本文オブジェクト
        /// The body of the object
        /// </summary>
        public IPart MainPart
        {
            get { return this.body; }
            set
            {
                // A null value resets the body to an empty text part, so the body is never null.
                if (value == null)
                    this.body = new TextPart();
                else
                    this.body = value;
            }
        }

        /// <summary>
        /// SMTP規格のメールのソースの情報を返す。
        /// It returns the information of the source of an e-mail of SMTP standard.
        /// </summary>
        /// <returns>ソースの情報 Source of information</returns>
        public Stream GetData()
        {
            MemoryStream memory = new MemoryStream();
            StreamWriter writer = new StreamWriter(memory, Encoding.GetEncoding(DefaultCharsetName));
            // Mail lines end in CRLF on every platform, not in Environment.NewLine.
            writer.NewLine = MimeConstants.NewLine;
            // Writer headers are added first, then body headers. A body header whose name is
            // already present replaces that value at its existing position.
            HeaderCollection head = new HeaderCollection();
            foreach (HeaderString item in this.Headers)
                head.Add(item);
            foreach (HeaderString item in this.body.Headers)
                head.Add(item);
            foreach (HeaderString item in head)
                writer.WriteLine(item.Source);
            // The empty line ends the header block, and the body follows.
            writer.WriteLine(string.Empty);
            // Flush before copying the body, which writes bytes straight into the same
            // MemoryStream. Otherwise buffered header text would land after the body.
            writer.Flush();
            this.CopyStream(this.body.GetBodyStream(), memory);
            memory.Position = 0;
            return memory;
        }

        /// <summary>
        /// 送信データのメールを出力する。
        /// The mail of the transmission data is output.
        /// </summary>
        /// <returns>送信データのメール Mail of the transmission data</returns>
        public byte[] ToArray()
        {
            // GetData always returns a MemoryStream, so the cast holds.
            MemoryStream stream = (MemoryStream)this.GetData();
            return stream.ToArray();
        }

        /// <summary>
        /// ストリームをコピーする。
        /// It copies the stream.
        /// </summary>
        /// <param name="read">ソースのストリーム The source stream</param>
        /// <param name="write">デスト ティネーションのストリーム Deste you stream</param>
        private void CopyStream(Stream read, Stream write)
        {
            BinaryReader sourceReader = new BinaryReader(read);
            BinaryWriter destWriter = new BinaryWriter(write);
            destWriter.Write(sourceReader.ReadBytes((int)read.Length));
            destWriter.Flush();
        }

        /// <summary>
        /// MessageIDを生成する。
        /// It generates a MessageID.
        /// </summary>
        /// <returns>MessageID Message ID</returns>
        private string MessageIDCreate()
        {
            // The Message-ID is the local time as yyyyMMddHHmmss, then "_", 20 hex digits from 10
            // random bytes, then "@" and the machine name without hyphens.
            byte[] GuidByte = new byte[10];
            random.NextBytes(GuidByte);
            string trans = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + BitConverter.ToString(GuidByte).ToLower().Replace("-", string.Empty);
            trans = trans + "@" + System.Environment.MachineName.Replace("-", string.Empty);
            return "<" + trans + ">";
        }

        /// <summary>
        /// 送信時刻を返す。
        /// It returns the transmission time.
        /// </summary>
        /// <returns>送信時刻 Transmission time</returns>
        private string CreateDateTime()
        {
            // Local time with this machine's own offset (a fixed +0900 was wrong outside Japan).
            DateTime now = DateTime.Now;
            return now.ToString("ddd, dd MMM yyyy HH:mm:ss ", System.Globalization.CultureInfo.InvariantCulture) + now.ToString("zzz").Replace(":", "");
        }

        /// <summary>
        /// ランダム
        /// Random
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// メールアドレスのバリデーションを行うか
        /// Whether to do the validation of the email address
        /// </summary>
        private bool addressValidate;

        /// <summary>
        /// 送信者のメールアドレス
        /// Mail address of the sender
        /// </summary>
        private string from { get; set; }

        /// <summary>
        /// メールの本文
        /// Body of email
        /// </summary>
        private IPart body { get; set; }
    }
} // DRADETEC.Writer
