using System;

namespace Landero
{
  /// <summary>
  /// フォームデザイナなどでコードを生成しないことを示します。
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
  public sealed class 非生成Attribute : Attribute
  {
  }
}
