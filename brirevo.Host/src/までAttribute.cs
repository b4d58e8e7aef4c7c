/*
 * Marks one parameter with the single particle まで, passed to the base as a literal.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「まで」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class までAttribute : 助詞Attribute
  {
    public までAttribute() : base("まで") { }
  }
}
