/*
 * Marks one parameter with the single particle へ, taken from the base class's E constant.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「へ」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class へAttribute : 助詞Attribute
  {
    public へAttribute() : base(助詞Attribute.E) { }
  }
}
