/*
 * Marks one parameter with the single particle だけ, passed to the base as a literal.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「だけ」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class だけAttribute : 助詞Attribute
  {
    public だけAttribute() : base("だけ") { }
  }
}
