/*
 * Marks one parameter with the single particle を, taken from the base class's wo constant.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「を」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class をAttribute : 助詞Attribute
  {
    public をAttribute() : base(助詞Attribute.wo) { }
  }
}
