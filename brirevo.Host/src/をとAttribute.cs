/*
 * Marks one parameter as taking either を or と, passed in that order through the base's two-string
 * constructor.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「を」か「と」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class をとAttribute : 助詞Attribute
  {
    public をとAttribute() : base(助詞Attribute.wo, "と") { }
  }
}
