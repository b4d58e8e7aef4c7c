/*
 * A bare tag chains to VisibilityTarget.All; the designer's toolbox leaves out any type carrying
 * this attribute, whatever its Target.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 一覧に表示しないことを示します。
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
  public sealed class 非表示Attribute : Attribute
  {
    /// <summary>
    /// 表示しない対象です。
    /// </summary>
    public readonly VisibilityTarget Target;

    public 非表示Attribute() : this(VisibilityTarget.All) { }
    public 非表示Attribute(VisibilityTarget target)
    {
      Target = target;
    }
  }
}
