namespace DRADETEC.Writer
{
    /// <summary>
    /// 本文の Content-Transfer-Encoding
    /// </summary>
    public enum ContentTransferEncodings
    {
        /// <summary>文字セットから選ぶ (JIS は 7bit、それ以外は Base64)</summary>
        Auto,
        /// <summary>7bit</summary>
        Bit7,
        /// <summary>8bit</summary>
        Bit8,
        /// <summary>Base64</summary>
        BASE64,
        /// <summary>quoted-printable</summary>
        QuotedPrintable,
    }
}
