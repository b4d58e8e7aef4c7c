using System;

namespace Landero
{
  /// <summary>
  /// 部品を生成するメソッドのアトリビュートです。
  /// </summary>
  [AttributeUsage( AttributeTargets.Method )]
  public sealed class 部品生成Attribute : Attribute { }
}
