/*
 * Builds the IMAP BODY search key: the constructor decides once whether the value fits in a quoted
 * string or needs a literal, and Serialize writes the matching form.
 */
using System;

namespace DRADETEC.Net.SearchKey
{
  /// <summary>
  /// SEARCHコマンドのBODY条件キーを表すクラスです。
  /// </summary>
  public class BODY : SearchKeyBase
  {
    /// <summary>
    /// 検索条件の値を取得します。
    /// </summary>
    public string Value { get; private set; }


    /// <summary>
    /// <see cref="BODY"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="value">条件値</param>
    public BODY(string value)
    {
      Value = value;

      // A byte count that differs from the character count means a non-ASCII character, and a
      // quote, backslash, CR or LF would also break a quoted string. For example, 'naïve' has 5
      // characters but 6 UTF-8 bytes, so it needs a literal.
      byte[] utf8 = _Utf8.GetBytes(Value);
      if (utf8.Length != Value.Length)
        NeedsLiteral = true;
      if (Value.Contains("\""))
        NeedsLiteral = true;
      if (Value.IndexOfAny(new char[] { '\\', '\r', '\n' }) >= 0)
        NeedsLiteral = true;
    }

    /// <summary>
    /// 送信用IMAP検索引数を取得します。
    /// </summary>
    /// <param name="glmtd"></param>
    internal override SendData Serialize(GetCommandMethod glmtd)
    {
      byte[] buf = _Utf8.GetBytes(Value);

      // The literal marker counts UTF-8 bytes, so 'naïve' gives BODY {6}, with the bytes carried
      // in Data.
      if (NeedsLiteral)
        return new SendData(String.Format("BODY {0}", "{" + buf.Length.ToString() + "}"), buf);
      else
        return new SendData(String.Format("BODY \"{0}\"", Value), null);
    }
  }
}
