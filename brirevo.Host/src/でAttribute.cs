/*
 * Marks one parameter with the single particle で, taken from the base class's de constant.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「で」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class でAttribute : 助詞Attribute
  {
    public でAttribute() : base(助詞Attribute.de) { }
  }
}
