/*
 * Class or struct attribute naming a managed type that a converter handles; AllowMultiple lets one
 * converter carry several of these, one per type.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 値を変換する時に利用する変換器につける識別アトリビュートです。
  /// </summary>
  [AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true )]
  public sealed class 変換器Attribute : Attribute
  {
    /// <summary>
    /// 対象となる型です。
    /// </summary>
    public readonly Type ManagedType;

    /// <param name="managedType">対象となる型です。</param>
    public 変換器Attribute( Type managedType )
    {
      ManagedType = managedType;
    }
  }
}
