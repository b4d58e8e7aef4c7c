using System.Text;

namespace DRADETEC.Transfer
{
    /// <summary>
    /// メール用のコード。
    /// Code for mail.
    /// </summary>
    class SevenBitEncoder : ITransferEncoding
    {
        /// <summary>
        /// デコードを実行する
        /// Executes the decoding
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>デコードしたデータ Decoded data</returns>
        byte[] ITransferEncoding.Decode(byte[] Value)
        {
            // Bytes pass through unchanged in both directions. The input must already be 7-bit
            // data, such as ISO-2022-JP text.
            return Value;
        }

        /// <summary>
        /// エンコードを実行する
        /// Performs encoding
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        string ITransferEncoding.Encode(byte[] Value)
        {
            // Encoding.ASCII turns bytes above 0x7F into '?'.
            return Encoding.ASCII.GetString(Value);
        }

        /// <summary>
        /// エンコードを実行する。
        /// Performs encoding.
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        string ITransferEncoding.MailEncode(byte[] Value)
        {
            return Encoding.ASCII.GetString(Value);
        }

        /// <summary>
        /// エンコードを実行する。
        /// Performs encoding.
        /// </summary>
        /// <param name="Value">データ Data</param>
        /// <returns>エンコードしたデータ Encoded data</returns>
        byte[] ITransferEncoding.MailEncodeByte(byte[] Value)
        {
            // Returns the same array unchanged. TextPart uses this path for JIS bodies.
            return Value;
        }

        /// <summary>
        /// エンコードの名前
        /// Name of Encode
        /// </summary>
        string ITransferEncoding.Description
        {
            get { return "7bit"; }
        }
    }
} // DRADETEC.Transfer
