/*
 * Method attribute holding a formal complement string; AllowMultiple lets one method carry
 * several.
 */
using System;

namespace Landero
{
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
  public class 補語Attribute : Attribute
  {
    public readonly string 形式補語;

    public 補語Attribute(string 形式補語)
    {
      this.形式補語 = 形式補語;
    }
  }
}
