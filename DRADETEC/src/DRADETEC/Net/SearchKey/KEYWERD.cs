/*
 * Holds two IMAP search keys built from string values, KEYWORD and SUBJECT. Each constructor
 * decides whether its value needs a literal. Serialize then writes either a byte-count literal
 * marker, with the UTF-8 bytes in Data, or an inline form. KEYWORD also maps system flag names to
 * their own dedicated search keys.
 */
using System;

namespace DRADETEC.Net.SearchKey
{
  /// <summary>
  /// SEARCHコマンドのKEYWORD条件キーを表すクラスです。
  /// </summary>
  public class KEYWORD : SearchKeyBase
  {
    /// <summary>
    /// 検索条件の値を取得します。
    /// </summary>
    public string Value { get; private set; }

    /// <summary>
    /// <see cref="KEYWORD"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="value">条件値</param>
    public KEYWORD(string value)
    {
      Value = value;

      // Only non-ASCII characters and double quotes force a literal here. Unlike SUBJECT, a
      // backslash, CR or LF does not, so a value such as \Seen stays inline.
      byte[] utf8 = _Utf8.GetBytes(Value);
      if (utf8.Length != Value.Length)
        NeedsLiteral = true;
      if (Value.Contains("\""))
        NeedsLiteral = true;
    }

    /// <summary>
    /// 送信用IMAP検索引数を取得します。
    /// </summary>
    /// <param name="glmtd"></param>
    internal override SendData Serialize(GetCommandMethod glmtd)
    {
      byte[] buf = _Utf8.GetBytes(Value);

      if (NeedsLiteral)
        return new SendData(String.Format("KEYWORD {0}", "{" + buf.Length.ToString() + "}"), buf);
      else
      {
        // The match is exact and case-sensitive: \Seen becomes SEEN, while \seen or any other
        // value falls to the default and is sent unquoted as KEYWORD <value>.
        switch (Value)
        {
          case @"\Answered":
            return new SendData("ANSWERED", null);
          case @"\Deleted":
            return new SendData("DELETED", null);
          case @"\Draft":
            return new SendData("DRAFT", null);
          case @"\Flagged":
            return new SendData("FLAGGED", null);
          case @"\Recent":
            return new SendData("RECENT", null);
          case @"\Seen":
            return new SendData("SEEN", null);
          default:
            return new SendData(String.Format("KEYWORD {0}", Value), null);
        }
      }
    }
  }

  /// <summary>
  /// SEARCHコマンドのSUBJECT条件キーを表すクラスです。
  /// </summary>
  public class SUBJECT : SearchKeyBase
  {
    /// <summary>
    /// 検索条件の値を取得します。
    /// </summary>
    public string Value { get; private set; }


    /// <summary>
    /// <see cref="SUBJECT"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="value">条件値</param>
    public SUBJECT(string value)
    {
      Value = value;

      // This uses the same test as BODY and TEXT: non-ASCII text, a double quote, a backslash, CR
      // or LF makes the value a literal.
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

      if (NeedsLiteral)
        return new SendData(String.Format("SUBJECT {0}", "{" + buf.Length.ToString() + "}"), buf);
      else
        return new SendData(String.Format("SUBJECT \"{0}\"", Value), null);
    }
  }
}
