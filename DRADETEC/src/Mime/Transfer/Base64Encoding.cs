using System;
using System.Text;

namespace DRADETEC.Transfer
{
    /// <summary>
    /// Base64形式でのエンコードを定義するクラス。
    /// This class defines the encoding in Base64 format.
    /// </summary>
    class Base64Encoding : ITransferEncoding
    {
        /// <summary>
        /// 文字テーブルにベースとなる文字が含まれているか見るテーブル
        /// Table to see if the character table contains the character of a base
        /// </summary>
        private static readonly bool[] table;

        /// <summary>
        /// 初期化コンストラクタ
        /// Initialization constructor
        /// </summary>
        static Base64Encoding()
        {
            // Marks the 64 Base64 alphabet characters plus '='. Every other byte is skipped when
            // decoding.
            table = new bool[256];
            string cap = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string sml = "abcdefghijklmnopqrstuvwxyz";
            string num = "0123456789+/=";
            char[] chars = (cap + sml + num).ToCharArray();
            foreach (char ch in chars)
                table[ch] = true;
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
            StringBuilder builder = new StringBuilder();
            char[] s = new char[4096];
            int j = 0;
            // Accepted chars are copied through a 4096-char buffer, which is flushed when it fills
            // or when a run of accepted chars ends. Line breaks and other bytes drop out.
            for (int i = 0; i < Value.Length; i++)
            {
                byte b = Value[i];
                if (table[b])
                {
                    s[j] = (char)b;
                    j++;
                    if (j == s.Length)
                    {
                        builder.Append(s, 0, j);
                        j = 0;
                    }
                    continue;
                }
                if (j == 0)
                    continue;
                builder.Append(s, 0, j);
                j = 0;
            }
            if (j != 0)
                builder.Append(s, 0, j);

            string str = builder.ToString();
            if (str.Length == 0)
                return new byte[0];
            // Trailing chars that do not fill a 4-char group are dropped; for example, 10 chars
            // become 8.
            while (str.Length % 4 != 0)
                str = str.Substring(0, str.Length - 1);

            try
            {
                return Convert.FromBase64String(str);
            }
            catch
            {
                // If the text is still not valid Base64, the filtered characters are returned as
                // ASCII bytes instead of throwing.
                return Encoding.ASCII.GetBytes(str);
            }
        }

        /// <summary>
        /// エンコードを実行する
        /// Performs encoding
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        string ITransferEncoding.Encode(byte[] Value)
        {
            return Convert.ToBase64String(Value);
        }

        /// <summary>
        /// エンコードを実行する。
        /// Performs encoding.
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        string ITransferEncoding.MailEncode(byte[] Value)
        {
            // Output lines are 76 chars, each ending in CRLF. For example, 100 bytes give 136
            // chars, as lines of 76 and 60. Empty input gives an empty string.
            StringBuilder result = new StringBuilder();
            string data = Convert.ToBase64String(Value);
            const int lineLength = 76;
            for (int i = 0; i < data.Length; i += lineLength)
            {
                if (data.Length - i < lineLength)
                {
                    result.Append(data.Substring(i));
                    result.Append("\r\n");
                }
                else
                {
                    result.Append(data.Substring(i, 76));
                    result.Append("\r\n");
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// エンコードを実行する。
        /// Performs encoding.
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        byte[] ITransferEncoding.MailEncodeByte(byte[] Value)
        {
            return Encoding.ASCII.GetBytes(((ITransferEncoding)this).MailEncode(Value));
        }

        /// <summary>
        /// エンコードの名前
        /// Name of Encode
        /// </summary>
        string ITransferEncoding.Description
        {
            get { return "base64"; }
        }

        #endregion
    }
} // DRADETEC.Transfer
