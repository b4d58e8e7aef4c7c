using System;

namespace Landero
{
  /// <summary>
  /// メインスレッドで実行することを示します。
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
  public sealed class メインスレッドAttribute : Attribute
  {
  }
}
