/*
 * Marks a method with the verb 並べ替える, handing the base all six okurigana spellings as one string
 * array.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「並べ替える」の送り仮名の揺れをすべて受ける動詞です（綴りは 019 Landero.Data の同名クラスと同じ）。
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class 並べ替える動詞Attribute : 動詞Attribute
  {
    public 並べ替える動詞Attribute() : base(new string[] { "並べ替える", "並べ替る", "並び替える", "並び替る", "並替える", "並替る" }) { }
  }
}
