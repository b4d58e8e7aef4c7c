/*
 * Method attribute that stores the params array of names exactly as it is passed.
 */
using System;

namespace Landero
{
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class 手順名Attribute : Attribute
  {
    public readonly string[] Names;

    public 手順名Attribute(params string[] names)
    {
      Names = names;
    }
  }
}
