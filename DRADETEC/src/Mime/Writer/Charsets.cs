namespace DRADETEC.Writer
{
    /// <summary>
    /// 本文の文字セット
    /// </summary>
    public enum Charsets
    {
        /// <summary>iso-2022-jp (既定)</summary>
        JIS,
        /// <summary>Shift_JIS</summary>
        ShiftJIS,
        /// <summary>utf-8</summary>
        UTF8,
    }
}
