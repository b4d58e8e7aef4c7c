using System;

namespace DRADETEC.Net.SearchKey
{
  /// <summary>
  /// SEARCHコマンドのSINCE条件キーを表すクラスです。
  /// </summary>
  public class SINCE : SearchKeyBase
  {
    /// <summary>
    /// 検索条件の値を取得します。
    /// </summary>
    public DateTime Value { get; private set; }


    /// <summary>
    /// <see cref="SINCE"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="value"></param>
    public SINCE(DateTime value)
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
      return new SendData(String.Format("SINCE {0}", GetString(Value)), null);
    }

    private string GetString(DateTime dt)
    {
      string[] array = dt.ToString("r").Split(new char[] { ' ' });
      return String.Format("{0}-{1}-{2}", array[1], array[2], array[3]);
    }
  }
}
