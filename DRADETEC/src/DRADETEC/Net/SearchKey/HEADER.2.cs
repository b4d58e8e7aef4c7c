/*
 * Builds the IMAP HEADER search key from a header field name and a value. The constructor checks
 * whether the value needs a literal, and Serialize writes either a byte-count marker with the
 * UTF-8 bytes in Data, or the value inline in quotes.
 */
using System;

namespace DRADETEC.Net.SearchKey
{
  /// <summary>
  /// SEARCHコマンドのHEADER条件キーを表すクラスです。
  /// </summary>
  public class HEADER : SearchKeyBase
  {
    /// <summary>
    /// 検索条件の値を取得します。
    /// </summary>
    public string Value { get; private set; }

    /// <summary>
    /// 検索対象のヘッダフィールド名を取得します。
    /// </summary>
    public string FieldName { get; private set; }


    /// <summary>
    /// <see cref="HEADER"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="filedname">ヘッダフィールド名</param>
    /// <param name="value">条件値</param>
    public HEADER(string filedname, string value)
    {
      FieldName = filedname;
      Value = value;

      // Only Value is checked for literal needs; FieldName is always written inside double quotes
      // exactly as given, with no checking.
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

      // For example, field Subject with value 'naïve' gives HEADER "Subject" {6}, and the 6 bytes
      // travel in Data.
      if (NeedsLiteral)
        return new SendData(String.Format("HEADER \"{0}\" {1}", FieldName, "{" + buf.Length.ToString() + "}"), buf);
      else
        return new SendData(String.Format("HEADER \"{0}\" \"{1}\"", FieldName, Value), null);
    }
  }
}
