using System;
using System.Text;

namespace DRADETEC.Transfer
{
    /// <summary>
    /// 文字列をQuoted-Printableにエンコードする処理を定義するクラス。
    /// This class defines processing for encoding a character string to Quoted-Printable.
    /// </summary>
    class QuotedPrintableEncoding : ITransferEncoding
    {
        /// <summary>
        /// QPのデコードを実行する
        /// Executes the decode of QP
        /// </summary>
        /// <param name="Value">デコードを行いたいデータ Data that you want to perform decoding</param>
        /// <param name="Hex">HEXエンコードのテーブル HEX Encode Table</param>
        /// <param name="Exceptional">例外文字 Exceptions Characters</param>
        /// <returns>デコードしたデータ Decoded data</returns>
        private static byte[] QPDecode(byte[] Value, byte[] Hex, char Exceptional)
        {
            // The output is never longer than the input, so a buffer of input size is enough; it
            // is trimmed at the end.
            byte[] decode = new byte[Value.Length];
            int len = 0;
            byte exc = Convert.ToByte(Exceptional);
            for (int i = 0; i < Value.Length; i++)
            {
                if (Value[i] == exc)
                {
                    // The escape char at the end or before CRLF is a soft line break. len--
                    // cancels the increment below, so nothing is written.
                    if (Value.Length <= i + 2 || (Value[i + 1] == 0x0d && Value[i + 2] == 0x0a))
                    {
                        len--;
                    }
                    else
                    {
                        // For example, "=3D" decodes to 0x3D. Hex maps both upper and lower case
                        // digits.
                        decode[len] = (byte)(Hex[Value[i + 1]] * 16 + Hex[Value[i + 2]]);
                    }
                    // Skips the two hex digits or the CRLF.
                    i += 2;
                }
                else
                {
                    decode[len] = Value[i];
                }
                len++;
            }
            byte[] result = new byte[len];
            for (int i = 0; i < len; i++)
                result[i] = decode[i];
            return result;
        }

        /// <summary>
        /// QPのエンコードを実行する
        /// Performs the encoding of the QP
        /// </summary>
        /// <param name="Value">エンコードを行いたいデータ Data that you want to perform encoding</param>
        /// <param name="Hex">HEXエンコードのテーブル HEX Encode Table</param>
        /// <param name="Exceptional">例外文字 Exceptions Characters</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        private static string QPEncode(byte[] Value, byte[] Hex, char Exceptional)
        {
            StringBuilder result = new StringBuilder();
            byte exc = Convert.ToByte(Exceptional);
            foreach (byte ch in Value)
            {
                // Only ASCII letters, digits and '.' stay literal, and not when they equal the
                // escape char. For example, with '%' a space becomes "%20" and byte 0xA4 becomes
                // "%A4".
                bool isHexWord = ('0' <= ch && ch <= '9') || ('A' <= ch && ch <= 'Z') || ('a' <= ch && ch <= 'z') || ch == '.';
                if (isHexWord && exc != ch)
                {
                    result.Append(Convert.ToChar(ch));
                    continue;
                }
                result.Append(Exceptional.ToString() + ch.ToString("x2").ToUpper());
            }
            return result.ToString();
        }

        /// <summary>
        /// 例外文字
        /// Exceptions Characters
        /// </summary>
        private char Exceptional;

        /// <summary>
        /// HEXエンコードのテーブル
        /// HEX Encode Table
        /// </summary>
        private static byte[] Hex;

        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        static QuotedPrintableEncoding()
        {
            // Hex maps ASCII '0'-'9', 'A'-'F' and 'a'-'f' to their values. Every other byte maps
            // to 0.
            Hex = new byte[256];
            Hex[0x30] = 0;
            Hex[0x31] = 1;
            Hex[0x32] = 2;
            Hex[0x33] = 3;
            Hex[0x34] = 4;
            Hex[0x35] = 5;
            Hex[0x36] = 6;
            Hex[0x37] = 7;
            Hex[0x38] = 8;
            Hex[0x39] = 9;

            Hex[0x41] = 10;
            Hex[0x42] = 11;
            Hex[0x43] = 12;
            Hex[0x44] = 13;
            Hex[0x45] = 14;
            Hex[0x46] = 15;

            Hex[0x61] = 10;
            Hex[0x62] = 11;
            Hex[0x63] = 12;
            Hex[0x64] = 13;
            Hex[0x65] = 14;
            Hex[0x66] = 15;
        }

        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        /// <param name="Exceptional">例外文字 Exceptions Characters</param>
        public QuotedPrintableEncoding(char Exceptional)
        {
            this.Exceptional = Exceptional;
        }

        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        public QuotedPrintableEncoding()
        {
            // '=' gives standard quoted-printable. FilePart passes '%' for RFC 2231 parameters.
            this.Exceptional = '=';
        }

        #region ITransferEncoding メンバ

        /// <summary>
        /// デコードを実行する
        /// Executes the decoding
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>デコードしたデータ Decoded data</returns>
        byte[] ITransferEncoding.Decode(byte[] Value)
        {
            return (byte[])QuotedPrintableEncoding.QPDecode(Value, QuotedPrintableEncoding.Hex, this.Exceptional);
        }

        /// <summary>
        /// エンコードを実行する
        /// Performs encoding
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        string ITransferEncoding.Encode(byte[] Value)
        {
            return QuotedPrintableEncoding.QPEncode(Value, QuotedPrintableEncoding.Hex, this.Exceptional);
        }

        /// <summary>
        /// エンコードを実行する。
        /// Performs encoding.
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        string ITransferEncoding.MailEncode(byte[] Value)
        {
            // Encoded CRLF pairs are turned back into real line breaks. This matches only when the
            // escape char is '='.
            return ((ITransferEncoding)this).Encode(Value).Replace("=0D=0A", "\r\n");
        }

        /// <summary>
        /// エンコードを実行する。
        /// Performs encoding.
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        byte[] ITransferEncoding.MailEncodeByte(byte[] Value)
        {
            string tmp = ((ITransferEncoding)this).MailEncode(Value);
            return Encoding.ASCII.GetBytes(tmp);
        }

        /// <summary>
        /// エンコードの名前
        /// Name of Encode
        /// </summary>
        string ITransferEncoding.Description
        {
            get { return "quoted-printable"; }
        }

        #endregion
    }
} // DRADETEC.Transfer
