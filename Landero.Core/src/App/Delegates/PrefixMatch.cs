namespace App.Delegates
{
    /// <summary>
    /// 読み取った文字列と指定文字列の一致の程度を表します。
    /// </summary>
    internal enum PrefixMatch
    {
        /// <summary>一致しません。</summary>
        None,
        /// <summary>読み取った文字列が指定文字列の先頭部分です。</summary>
        Partial,
        /// <summary>一致します。</summary>
        Exact,
        /// <summary>読み取った文字列が指定文字列を越えて続きます。</summary>
        Exceeds,
    }
}
