/*
 * Builds the IMAP BEFORE search key from a DateTime, using only its day, month and year.
 * NeedsLiteral is false because the date text is plain ASCII.
 */
using System;

namespace DRADETEC.Net.SearchKey
{
  /// <summary>
  /// SEARCHコマンドのBEFORE条件キーを表すクラスです。
  /// </summary>
  public class BEFORE : SearchKeyBase
  {
    /// <summary>
    /// 検索条件の値を取得します。
    /// </summary>
    public DateTime Value { get; private set; }


    /// <summary>
    /// <see cref="BEFORE"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="value"></param>
    public BEFORE(DateTime value)
    {
      Value = value;
      NeedsLiteral = false;
    }

    /// <summary>
    /// 送信用IMAP検索引数を取得します。
    /// </summary>
    /// <param name="glmtd"></param>
    internal override SendData Serialize(GetCommandMethod glmtd)
    {
      return new SendData(String.Format("BEFORE {0}", GetString(Value)), null);
    }

    private string GetString(DateTime dt)
    {
      // The "r" pattern gives 'ddd, dd MMM yyyy HH:mm:ss GMT' with English month names. After
      // splitting on spaces, items 1 to 3 are the day, month and year, which are joined as
      // dd-MMM-yyyy.
      string[] array = dt.ToString("r").Split(new char[] { ' ' });
      return String.Format("{0}-{1}-{2}", array[1], array[2], array[3]);
    }
  }
}
