/*
 * Parameter particle attribute: the parameterless form inherits the base's default particle, and
 * the other form passes the given key.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「の助詞」を挙げるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class のAttribute : 既定Attribute
  {
    public のAttribute(string key) : base(key) { }
    public のAttribute() : base() { }
  }
}
