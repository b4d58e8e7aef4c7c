using System.IO;
using System.Text;
using System.Collections;

using DRADETEC.Transfer;
using DRADETEC.Writer.Header;

namespace DRADETEC.Writer
{
    /// <summary>
    /// 添付ファイルを定義するクラス。
    /// This class defines the attachment file.
    /// </summary>
    public class FilePart : IPart
    {
        /// <summary>
        /// エンコードの方式
        /// Method of encoding
        /// </summary>
        private ITransferEncoding encode;

        /// <summary>
        /// コンテントタイプ
        /// Content type
        /// </summary>
        private string mimeType;

        /// <summary>
        /// 添付ファイルのデータ
        /// Data of the attached file
        /// </summary>
        private FileDataBase data;

        /// <summary>
        /// RFC2231準拠で書くか
        /// Whether to write in compliance with RFC 2231
        /// </summary>
        private bool RFC2231;

        /// <summary>
        /// ヘッダーのコレクション
        /// Collection of Header
        /// </summary>
        private HeaderCollection EncodeHeader;

        /// <summary>
        /// RFC2231準拠で書かれているか、RFC0822準拠で書かれているか
        /// If you are written in compliance with RFC 2231, or written in accordance with RFC0822
        /// </summary>
        public bool RFC2231Enable
        {
            // Every setter re-runs EncodeHeaderEnable. HeaderCollection.Add replaces a header of
            // the same name, so the part keeps exactly one Content-Type, Content-Transfer-Encoding
            // and Content-Disposition.
            set
            {
                this.RFC2231 = value;
                this.EncodeHeaderEnable();
            }
            get
            {
                return this.RFC2231;
            }
        }

        /// <summary>
        /// ヘッダーのコレクション
        /// Collection of Header
        /// </summary>
        public HeaderCollection Headers
        {
            get
            {
                return this.EncodeHeader;
            }
        }

        /// <summary>
        /// コンテントタイプ
        /// Content type
        /// </summary>
        public string MIMEType
        {
            get
            {
                return this.mimeType;
            }
            set
            {
                this.mimeType = value;
                this.EncodeHeaderEnable();
            }
        }

        /// <summary>
        /// ファイル名
        /// Filename
        /// </summary>
        public string FileName
        {
            get
            {
                return this.data.FileName;
            }
            set
            {
                this.data.FileName = value;
                this.EncodeHeaderEnable();
            }
        }

        /// <summary>
        /// ファイルの添付
        /// Attachment
        /// </summary>
        public FilePart(string Filename)
            : this(Filename, "application/octet-stream")
        { }

        /// <summary>
        /// ファイルの添付
        /// Attachment
        /// </summary>
        public FilePart(string Filename, string MIMEType)
        {
            // All fields must be set before EncodeHeaderEnable, which reads the MIME type, the
            // encoder and the file name.
            this.encode = new Base64Encoding();
            this.RFC2231 = false;
            this.mimeType = MIMEType;
            // FileInfo does not need the file to exist. The file is only opened when the body
            // stream is built.
            this.data = new IOFile(Filename);
            this.EncodeHeader = new HeaderCollection();
            this.EncodeHeaderEnable();
        }

        /// <summary>
        /// ファイルの添付
        /// Attachment
        /// </summary>
        public FilePart(byte[] Data, string TempFilename)
            : this(Data, TempFilename, "application/octet-stream")
        { }

        /// <summary>
        /// ファイルの添付
        /// Attachment
        /// </summary>
        public FilePart(byte[] Data, string TempFilename, string MIMEType)
        {
            this.encode = new Base64Encoding();
            this.RFC2231 = false;
            this.mimeType = MIMEType;
            this.data = new BinaryData(Data, TempFilename);
            this.EncodeHeader = new HeaderCollection();
            this.EncodeHeaderEnable();
        }

        /// <summary>
        /// 本文のストリーム情報を返す。
        /// It returns the stream information of the body.
        /// </summary>
        /// <returns>本文のストリーム Stream of the body</returns>
        public Stream GetBodyStream()
        {
            // The Base64 text already ends each line with CRLF, and WriteLine adds one more line
            // break after it.
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream, Encoding.GetEncoding(MailWriter.DefaultCharsetName));
            // Mail lines end in CRLF on every platform, not in Environment.NewLine.
            writer.NewLine = MimeConstants.NewLine;
            string str = this.encode.MailEncode(this.data.Data());
            writer.WriteLine(str);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// コンテントタイプの設定
        /// Sets the Content-Type
        /// </summary>
        private void EncodeHeaderEnable()
        {
            // In RFC 2231 mode the file name goes only into Content-Disposition. Content-Type
            // keeps its trailing ";" and tab without a name parameter.
            if (this.RFC2231Enable)
            {
                this.EncodeHeader.Add("Content-Type", this.mimeType + ";" + MimeConstants.ParameterSeparator);
                this.EncodeHeader.Add("Content-Transfer-Encoding", this.encode.Description);
                this.EncodeHeader.Add("Content-Disposition", "attachment;" + MimeConstants.ParameterSeparator + this.RFC2231FileNameBuilder());
            }
            else
            {
                // Otherwise the name is MIME-encoded into words of at most 55 chars and joined by
                // tabs, and the same value is used for both name and filename.
                int MaxLine = 55;
                string FileNameEncode = string.Join(MimeConstants.ParameterSeparator, HeaderString.HeaderEncode(this.data.FileName, MaxLine));
                this.EncodeHeader.Add("Content-Type", this.mimeType + ";" + MimeConstants.ParameterSeparator + @"name=""" + FileNameEncode + @"""");
                this.EncodeHeader.Add("Content-Transfer-Encoding", this.encode.Description);
                this.EncodeHeader.Add("Content-Disposition", "attachment;" + MimeConstants.ParameterSeparator + @"filename=""" + FileNameEncode + @"""");
            }
        }

        /// <summary>
        /// RFC2231准拠でのファイル名のエンコードを実行する
        /// It executes the encoding of the file name in accordance with RFC2231
        /// </summary>
        private string RFC2231FileNameBuilder()
        {
            // With '%' as the escape char this gives URL-style percent encoding: only ASCII
            // letters, digits and '.' stay literal.
            ITransferEncoding encode = new QuotedPrintableEncoding('%');
            string urlEncode = encode.Encode(Encoding.GetEncoding(MailWriter.DefaultCharsetName).GetBytes(this.data.FileName));
            string fileName;
            // An unchanged result means the name needed no escaping, so the charset and language
            // prefix is left off.
            if (urlEncode.Equals(this.data.FileName))
            {
                fileName = urlEncode;
            }
            else
            {
                fileName = MailWriter.DefaultCharsetName + "'ja'" + urlEncode;
            }
            ArrayList TotalList = new ArrayList();
            // The value is split into pieces of at most 49 chars without cutting a "%XX" triplet.
            // For example, if chars 48 and 49 are "%4", len backs off to 47 so the piece ends
            // before the "%".
            while (49 < fileName.Length)
            {
                int len = 49;
                while (fileName[len - 1] == '%' || fileName[len - 2] == '%')
                    len--;
                string sub = fileName.Substring(0, len);
                fileName = fileName.Substring(len);
                TotalList.Add(sub);
            }
            TotalList.Add(fileName);
            string[] s = new string[TotalList.Count];
            // A single piece becomes "filename=" or "filename*=", and several become "filename*0",
            // "filename*1", and so on. A trailing "*" marks pieces that contain percent escapes.
            for (int j = 0; j < TotalList.Count; j++)
            {
                s[j] = "filename";
                if (TotalList.Count != 1)
                    s[j] += "*" + j;
                string buf = (string)TotalList[j];
                if (buf.IndexOf('%') != -1)
                    s[j] += "*";
                s[j] += "=" + buf;
            }
            // For example, three pieces give
            // "filename*0*=...;<tab>filename*1*=...;<tab>filename*2*=...".
            return string.Join(";" + MimeConstants.ParameterSeparator, s);
        }

        /// <summary>
        /// 添付ファイルを読み込んで、扱いやすくするための抽象テンプレートクラスです
        /// Attachment file reads the, is an abstract template class in order to make easier
        /// </summary>
        private abstract class FileDataBase
        {
            /// <summary>
            /// ファイルネーム
            /// Filename
            /// </summary>
            public string FileName;

            /// <summary>
            /// 添付ファイルのデータ
            /// Data of the attached file
            /// </summary>
            /// <returns>添付ファイルのバイト情報 The byte information of the attached file</returns>
            public abstract byte[] Data();
        }

        /// <summary>
        /// 添付ファイルを読み込んで、扱いやすくするための実装クラスです
        /// Attachment files Loading, an implementation class for handling
        /// </summary>
        private class IOFile : FileDataBase
        {
            private FileInfo File;

            /// <summary>
            /// FileName keeps only the name part of the path, without directories.
            /// </summary>
            public IOFile(string FileName)
            {
                this.File = new FileInfo(FileName);
                this.FileName = this.File.Name;
            }

            /// <summary>
            /// The whole file is read again on every call, so changes to it between calls show up.
            /// </summary>
            public override byte[] Data()
            {
                using (FileStream stream = new FileStream(this.File.FullName, FileMode.Open, FileAccess.Read))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    return reader.ReadBytes((int)stream.Length);
                }
            }
        }

        /// <summary>
        /// 添付ファイルを読み込んで、扱いやすくするための実装クラスです
        /// Attachment files Loading, an implementation class for handling
        /// </summary>
        private class BinaryData : FileDataBase
        {
            private byte[] Bin;

            /// <summary>
            /// Data returns the very array passed in here, not a copy.
            /// </summary>
            public BinaryData(byte[] Data, string TempFilename)
            {
                this.FileName = TempFilename;
                this.Bin = Data;
            }

            public override byte[] Data()
            {
                return this.Bin;
            }
        }
    }
} // DRADETEC.Writer
