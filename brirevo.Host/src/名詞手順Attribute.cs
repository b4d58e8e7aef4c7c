/*
 * Verb attribute variant whose 固定 always reads true.
 */
using System;

namespace Landero
{
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class 名詞手順Attribute : 動詞Attribute
  {
    public 名詞手順Attribute() : base() { }
    public 名詞手順Attribute(string name) : base(name) { }
    public 名詞手順Attribute(params string[] names) : base(names) { }

    /// <summary>
    /// The setter discards its value, so setting 固定 = false has no effect.
    /// </summary>
    public override bool 固定 { get => true ; set { } }
  }
}
