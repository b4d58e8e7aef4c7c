/*
 * Attribute for classes, methods or properties that stores one RequireActions value in a public
 * readonly field.
 */
using System;

namespace Landero
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
  public sealed class 要求動作Attribute : Attribute
  {
    public readonly RequireActions Action;

    public 要求動作Attribute( RequireActions action )
    {
      Action = action;
    }
  }
}
