/*
 * Method attribute that reuses the verb attribute's name handling and 固定 behaviour unchanged.
 */
using System;

namespace Landero
{
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class 手順Attribute : 動詞Attribute
  {
    public 手順Attribute() { }
    public 手順Attribute(string name) : base(name)
    {
    }
    public 手順Attribute(params string[] names) : base(names) { }
  }
}
