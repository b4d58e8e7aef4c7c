using System;

namespace Landero
{
  /// <summary>
  /// スクリプトから利用できないことを示します。
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
  public sealed class 除外Attribute : Attribute
  {
  }
}
