/*
 * Represents two search keys joined by IMAP's implicit AND, written side by side and separated by
 * a space. The constructor sets NeedsLiteral if either child needs a literal, and SendToFirst only
 * if both children do. Serialize writes Search1 last when it needs a literal, and otherwise writes
 * Search2 last.
 */
using System;

namespace DRADETEC.Net.SearchKey
{
  /// <summary>
  /// SEARCHコマンドのAND条件キーを表すクラスです。
  /// </summary>
  public class AND : SearchKeyBase
  {
    /// <summary>
    /// 2つ検索条件のうち、1つ目の検索条件を取得します。
    /// </summary>
    public SearchKeyBase Search1 { get; private set; }

    /// <summary>
    /// 2つ検索条件のうち、2つ目の検索条件を取得します。
    /// </summary>
    public SearchKeyBase Search2 { get; private set; }


    /// <summary>
    /// <see cref="AND"/>クラスをのインスタンスを初期化します。
    /// </summary>
    /// <param name="search1">１つ目の検索条件</param>
    /// <param name="search2">２つ目の検索条件</param>
    public AND(SearchKeyBase search1, SearchKeyBase search2)
    {
      Search1 = search1;
      Search2 = search2;

      if (Search1.NeedsLiteral || Search2.NeedsLiteral)
        NeedsLiteral = true;

      if (Search1.SendToFirst && Search2.SendToFirst)
        SendToFirst = true;
    }

    /// <summary>
    /// 送信用IMAP検索引数を取得します。
    /// </summary>
    /// <param name="glmtd"></param>
    internal override SendData Serialize(GetCommandMethod glmtd)
    {
      SearchKeyBase stfLt, norLt;
      if (Search1.NeedsLiteral)
      {
        norLt = Search1;
        stfLt = Search2;
      }
      else
      {
        stfLt = Search1;
        norLt = Search2;
      }

      // Only the later child's Data survives in the result, so the earlier child is turned into
      // plain text through glmtd here. For example, Search1 = BODY with non-ASCII text puts
      // Search2's text first and ends with BODY {n}.
      string s1Cmd = glmtd(stfLt.GetSendData(glmtd));
      SendData s2 = norLt.GetSendData(glmtd);

      string text = String.Format("{0} {1}", s1Cmd, s2.Text);
      return new SendData(text, s2.Data);
    }
  }
}
