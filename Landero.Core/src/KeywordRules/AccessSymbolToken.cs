namespace KeywordRules
{
    using Landero.Model;

    /// <summary>
    /// 後ろの語へのアクセスや符号を表す一文字記号の字句 (＃、～、加減の記号) に付ける印です。
    /// </summary>
    internal interface AccessSymbolToken : IToken
    {
    }
}
