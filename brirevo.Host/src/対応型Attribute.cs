/*
 * Class or struct attribute that links the type to one managed type; AllowMultiple keeps its
 * default of false, so only one can be applied.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 対応するマネージド型を示すアトリビュートです。
  /// </summary>
  [AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct )]
  public sealed class 対応型Attribute : Attribute
  {
    /// <summary>
    /// 型を示します。
    /// </summary>
    public readonly Type ManagedType;

    /// <param name="managedType">型を示します。</param>
    public 対応型Attribute( Type managedType )
    {
      ManagedType = managedType;
    }
  }
}
