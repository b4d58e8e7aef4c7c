/*
 * Class or struct attribute naming a type produced by conversion; AllowMultiple permits several on
 * one type, each holding its own ManagedType.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 変換後の型を示すアトリビュートです。
  /// </summary>
  [AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true )]
  public sealed class 変換型Attribute : Attribute
  {
    /// <summary>
    /// 変換後の型です。
    /// </summary>
    public readonly Type ManagedType;

    /// <param name="managedType">変換後の型です。</param>
    public 変換型Attribute( Type managedType )
    {
      ManagedType = managedType;
    }
  }

}
