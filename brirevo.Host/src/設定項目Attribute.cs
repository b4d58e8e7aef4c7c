/*
 * Property attribute naming a setting item: with no argument PName stays null, one string makes a
 * PName, and several make a PMultiName.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 設定項目用の識別アトリビュートです。
  /// PName型によって、複数の名前を付けることができます。
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class 設定項目Attribute : Attribute
  {
    public readonly IPName PName;

    public 設定項目Attribute()
    {
      this.PName = null;
    }

    public 設定項目Attribute(string name)
    {
      this.PName = new PName(name);
    }

    public 設定項目Attribute(params string[] names)
    {
      this.PName = new PMultiName(names);
    }
  }
}
