/*
 * Marks one parameter with the single particle として, passed to the base as a literal.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「として」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class としてAttribute : 助詞Attribute
  {
    public としてAttribute() : base("として") { }
  }
}
