/*
 * Marks one parameter with the single particle と, passed to the base as a literal.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「と」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class とAttribute : 助詞Attribute
  {
    public とAttribute() : base("と") { }
  }
}
