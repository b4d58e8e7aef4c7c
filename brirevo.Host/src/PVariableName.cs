/*
 * Holds just a variable's name. The base GetValue, SetValue and CreateObject always throw
 * InvalidOperationException naming the variable, so a derived class must override them to hold a
 * value.
 */
using System;

namespace Landero
{
  /// <summary>
  /// スクリプト上の変数の名前です。値を読み書きできる変数は派生クラスが表します。
  /// </summary>
  public class PVariableName
  {
    private readonly string name;

    public PVariableName(string variableName)
    {
      // A null name is accepted; ToString then returns null and the messages show nothing between
      // the brackets.
      this.name = variableName;
    }

    /// <summary>
    /// 変数の名前です。
    /// </summary>
    public string Name
    {
      get { return name; }
    }

    /// <summary>
    /// 変数の値を指定した型で返します。名前だけの変数には値がありません。
    /// </summary>
    public virtual T GetValue<T>()
    {
      throw new InvalidOperationException("「" + name + "」は名前だけで、値を持ちません。");
    }

    /// <summary>
    /// 変数に値を設定します。名前だけの変数には設定できません。
    /// </summary>
    public virtual void SetValue<T>(T value)
    {
      throw new InvalidOperationException("「" + name + "」は名前だけで、値を持ちません。");
    }

    /// <summary>
    /// この名前の変数に部品を作って設定します。名前だけの変数には作れません。
    /// </summary>
    public virtual T CreateObject<T>()
    {
      throw new InvalidOperationException("「" + name + "」は名前だけで、部品を作れません。");
    }

    public static implicit operator string(PVariableName variable)
    {
      // A null PVariableName converts to a null string instead of throwing.
      return variable == null ? null : variable.name;
    }

    public override string ToString()
    {
      return name;
    }
  }
}
