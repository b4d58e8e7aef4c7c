/*
 * Builds the IMAP TEXT search key, choosing in the constructor between a quoted string and a
 * literal.
 */
using System;

namespace DRADETEC.Net.SearchKey
{
  /// <summary>
  /// SEARCHコマンドのTEXT条件キーを表すクラスです。
  /// </summary>
  public class TEXT : SearchKeyBase
  {
    /// <summary>
    /// 検索条件の値を取得します。
    /// </summary>
    public string Value { get; private set; }


    /// <summary>
    /// <see cref="TEXT"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="value">条件値</param>
    public TEXT(string value)
    {
      Value = value;

      // A non-ASCII character, a double quote, a backslash, CR or LF rules out a quoted string.
      byte[] utf8 = _Utf8.GetBytes(Value);
      if (utf8.Length != Value.Length)
        NeedsLiteral = true;
      if (Value.Contains("\""))
        NeedsLiteral = true;
      if (Value.IndexOfAny(new char[] { '\\', '\r', '\n' }) >= 0)
        NeedsLiteral = true;
    }

    /// <summary>
    /// Writes TEXT {n} when a literal is needed, with the n UTF-8 bytes in Data; for example,
    /// 'naïve' gives TEXT {6}. Otherwise the value goes inside double quotes.
    /// </summary>
    internal override SendData Serialize(GetCommandMethod glmtd)
    {
      byte[] buf = _Utf8.GetBytes(Value);

      if (NeedsLiteral)
        return new SendData(String.Format("TEXT {0}", "{" + buf.Length.ToString() + "}"), buf);
      else
        return new SendData(String.Format("TEXT \"{0}\"", Value), null);
    }
  }
}
