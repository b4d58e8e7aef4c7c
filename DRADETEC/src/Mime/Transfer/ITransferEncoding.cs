namespace DRADETEC.Transfer
{
    /// <summary>
    /// Content-Transfer-Encoding の変換処理を定義するインターフェイス。
    /// </summary>
    internal interface ITransferEncoding
    {
        /// <summary>符号化されたデータを元に戻す</summary>
        byte[] Decode(byte[] Value);

        /// <summary>データを符号化した文字列を返す (改行を入れない)</summary>
        string Encode(byte[] Value);

        /// <summary>データをメール本文用に符号化した文字列を返す</summary>
        string MailEncode(byte[] Value);

        /// <summary>データをメール本文用に符号化したバイト列を返す</summary>
        byte[] MailEncodeByte(byte[] Value);

        /// <summary>Content-Transfer-Encoding ヘッダーに書く名前</summary>
        string Description { get; }
    }
}
