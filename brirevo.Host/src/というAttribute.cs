/*
 * Marks one parameter with the single particle という, passed to the base as a literal.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「という」を受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class というAttribute : 助詞Attribute
  {
    public というAttribute() : base("という") { }
  }
}
