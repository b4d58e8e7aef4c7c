/*
 * Parameter particle attribute with an optional key.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 助詞を付けずに利用できる助詞を示します。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter , AllowMultiple = false)]
  public class 既定Attribute : 助詞Attribute
  {
    /// <param name="key">助詞</param>
    public 既定Attribute(string key) : base(key) { }
    /// <summary>
    /// When no key is given, the base's default particle constant is used.
    /// </summary>
    public 既定Attribute() : base(助詞Attribute.デフォルト助詞) { }
  }
}
