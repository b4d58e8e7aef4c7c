using System;

namespace DRADETEC.Net.SearchKey
{
  /// <summary>
  /// SEARCHコマンドのNOT条件キーを表すクラスです。
  /// </summary>
  public class NOT : SearchKeyBase
  {
    /// <summary>
    /// NOT演算される検索条件を取得します。
    /// </summary>
    public SearchKeyBase Search { get; private set; }

    /// <summary>
    /// <see cref="NOT"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="search">NOT演算される検索条件</param>
    public NOT(SearchKeyBase search)
    {
      Search = search;
      // NOT takes on the literal and ordering requirements of its operand unchanged.
      NeedsLiteral = Search.NeedsLiteral;
      SendToFirst = Search.SendToFirst;
    }

    /// <summary>
    /// 送信用IMAP検索引数を取得します。
    /// </summary>
    /// <param name="glmtd"></param>
    internal override SendData Serialize(GetCommandMethod glmtd)
    {
      SearchKeyBase sch = Search;
      SendData data = sch.GetSendData(glmtd);
      string text = String.Format("NOT {0}", data.Text);

      return new SendData(text, data.Data);
    }
  }
}
