using System;
using System.IO;
using System.Text;
using System.Collections;

using DRADETEC.Transfer;
using DRADETEC.Writer.Header;

namespace DRADETEC.Writer
{
    /// <summary>
    /// メールパーツのリストクラス。
    /// The list class of mail parts.
    /// </summary>
    public class MultiPart : CollectionBase, IPart
    {
        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        public MultiPart()
        {
            // The boundary must exist before the Content-Type header that carries it.
            this.Boundary = MultiPartBoundary();
            this.Header = new HeaderCollection();
            this.Header.Add("Content-Type", "multipart/mixed;" + MimeConstants.ParameterSeparator + @"boundary=""" + this.Boundary + @"""");
        }

        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        /// <param name="parts">パーツ Parts</param>
        public MultiPart(params IPart[] parts)
            : this()
        {
            foreach (IPart item in parts)
                this.List.Add(item);
        }

        /// <summary>
        /// パーツを追加する
        /// To add parts
        /// </summary>
        /// <param name="part">パーツ Parts</param>
        public void AddPart(IPart part)
        {
            // Parts are written in the order they were added, and a MultiPart can itself be added
            // as a nested part.
            this.List.Add(part);
        }

        /// <summary>
        /// パーツを削除する
        /// To remove the parts
        /// </summary>
        /// <param name="part">パーツ Parts</param>
        public void Remove(IPart part)
        {
            this.List.Remove(part);
        }

        /// <summary>
        /// コレクションからパーツを取得する
        /// Parts to gain from the collection
        /// </summary>
        /// <param name="index">コレクションの場所 Place collection</param>
        /// <returns>パーツ Parts</returns>
        public IPart this[int index]
        {
            get
            {
                try
                {
                    return (IPart)this.List[index];
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// 内容のストリーム情報を返す処理
        /// Process to return the stream information of the contents
        /// </summary>
        /// <returns>本文のストリーム情報 Body of the stream information</returns>
        public Stream GetBodyStream()
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream, Encoding.GetEncoding(MailWriter.DefaultCharsetName));
            // Mail lines end in CRLF on every platform, not in Environment.NewLine.
            writer.NewLine = MimeConstants.NewLine;
            // This preamble comes before the first boundary line.
            writer.WriteLine("This is a multi-part message in MIME format.");
            writer.Flush();
            foreach (IPart one in this.List)
            {
                // Each part is written as "--" plus the boundary, its headers, a blank line, its
                // body and a blank line. With no parts, only the preamble and the closing
                // delimiter are written.
                writer.WriteLine("--" + this.Boundary);
                foreach (HeaderString head in one.Headers)
                {
                    writer.WriteLine(head.Source);
                }
                writer.WriteLine(string.Empty);
                // Flush before body bytes are written straight to the stream. Otherwise buffered
                // text would land after them.
                writer.Flush();
                this.StreamWrite(one.GetBodyStream(), stream);
                writer.WriteLine(string.Empty);
                writer.Flush();
            }
            // The closing delimiter is the boundary with "--" on both sides.
            writer.WriteLine("--" + this.Boundary + "--");
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// ストリームをコピーする。
        /// It copies the stream.
        /// </summary>
        private void StreamWrite(Stream read, Stream write)
        {
            BinaryReader sourceReader = new BinaryReader(read);
            BinaryWriter destWriter = new BinaryWriter(write);
            destWriter.Write(sourceReader.ReadBytes((int)read.Length));
            destWriter.Flush();
        }

        /// <summary>
        /// パートの切れ目の区切り{boundary}を取得する
        /// Gets a separator {boundary} of break of the part
        /// </summary>
        /// <returns>パートの切れ目の区切り{boundary} Separator {boundary} of break of the part</returns>
        private string MultiPartBoundary()
        {
            byte[] GuidByte = new byte[10];
            random.NextBytes(GuidByte);
            // The boundary is "----=_NextPart_" plus 20 hex digits from 10 random bytes.
            return "----=_NextPart_" + BitConverter.ToString(GuidByte).ToLower().Replace("-", string.Empty);
        }

        /// <summary>
        /// ランダム
        /// Random
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// パートの切れ目の区切り{boundary}
        /// Separator {boundary} of break of the part
        /// </summary>
        private string Boundary;

        /// <summary>
        /// ヘッダー情報
        /// Header information
        /// </summary>
        private HeaderCollection Header;

        /// <summary>
        /// ヘッダー情報
        /// Header information
        /// </summary>
        public HeaderCollection Headers
        {
            get { return this.Header; }
        }
    }
} // DRADETEC.Writer
