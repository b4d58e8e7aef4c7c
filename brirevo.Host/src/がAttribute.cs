/*
 * Marks one parameter with the single particle が, taken from the base class's ga constant.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「が」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class がAttribute : 助詞Attribute
  {
    public がAttribute() : base(助詞Attribute.ga) { }
  }
}
