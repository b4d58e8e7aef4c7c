/*
 * Parameter attribute that marks an argument as optional.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 引数を省略できるようにする属性です。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class 省略Attribute : Attribute
  {
    public readonly object DefaultValue;

    /// <summary>
    /// Leaves DefaultValue null, which cannot be told apart from passing null explicitly.
    /// </summary>
    public 省略Attribute() { }
    public 省略Attribute( object 既定値 )
    {
      DefaultValue = 既定値;
    }
  }
}
