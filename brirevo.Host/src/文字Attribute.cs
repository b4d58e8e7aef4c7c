/*
 * Marks one parameter with 文字 as its single particle, passed to the base as a literal.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「文字」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class 文字Attribute : 助詞Attribute
  {
    public 文字Attribute() : base("文字") { }
  }
}
