using System;

namespace Landero
{
  /// <summary>
  /// 説明として使用される属性値です。
  /// </summary>
  [AttributeUsage( AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event )]
  public class 説明Attribute : Attribute
  {
    /// <summary>
    /// 説明
    /// </summary>
    public readonly string Description;
    /// <summary>
    /// 戻り値の説明
    /// </summary>
    public readonly string ReturnValue;

    /// <param name="description">説明</param>
    public 説明Attribute(string description)
    {
      // ReturnValue stays null with this overload.
      Description = description;
    }
    /// <param name="description">説明</param>
    /// <param name="returnValue">戻り値の説明</param>
    public 説明Attribute(string description , string returnValue)
    {
      // Use this overload only when the member returns a value worth describing.
      Description = description;
      ReturnValue = returnValue;
    }
  }
}
