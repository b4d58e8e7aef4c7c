/*
 * Parameter attribute, once per parameter, that fixes the base particle to kara.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「から」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class からAttribute : 助詞Attribute
  {
    /// <summary>
    /// Takes no arguments, so every instance carries the same particle.
    /// </summary>
    public からAttribute() : base(助詞Attribute.kara) { }
  }
}
