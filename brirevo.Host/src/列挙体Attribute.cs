/*
 * Marks an enum with an associated type.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 列挙体に対応付ける型を示す属性です。
  /// </summary>
  [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
  public class 列挙体Attribute : Attribute
  {
    public readonly Type EnumType;

    public 列挙体Attribute( Type bindEnumType )
    {
      this.EnumType = bindEnumType;
    }
    /// <summary>
    /// Chains to the main constructor with null, so EnumType is null when no type is given.
    /// </summary>
    public 列挙体Attribute() : this(null) { }
  }

}
