/*
 * Method attribute that names a verb through IPName. With no argument Names stays null, one string
 * is wrapped in PName, and several go into PMultiName. A reading is stored in Yomi the same way,
 * through よみ for one or よみ一覧 for several. 固定 is virtual so that subclasses can override it.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 動詞の宣言を示すアトリビュートです。
  /// PName型によって、複数の動詞を格納することも可能です。
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public class 動詞Attribute : Attribute
  {
    public readonly IPName Names;
    public IPName Yomi;
    private bool _固定;
    private string ed_shortname;

    public 動詞Attribute()
    {
      Names = null;
    }

    public 動詞Attribute(string name)
    {
      Names = new PName(name);
    }

    public 動詞Attribute(params string[] names)
    {
      Names = new PMultiName(names);
    }

    /// <summary>
    /// 固定された動詞
    /// </summary>
    public virtual bool 固定 { get => _固定; set { _固定 = value; } }
    /// <summary>
    /// 動詞に対して、よみがなをふることができます。
    /// </summary>
    public string よみ { get => Yomi.Text; set { Yomi = new PName(value); } }
    /// <summary>
    /// 動詞に対して、よみがなをふることができます。
    /// 複数の読み方に対応することができます。
    /// </summary>
    public string[] よみ一覧
    {
      get
      {
        // Returns null whenever Yomi is unset or holds a single PName rather than a PMultiName.
        if (!(Yomi is PMultiName)) return null;
        return ((PMultiName)Yomi).Names;
      }
      set
      {
        Yomi = new PMultiName(value);
      }
    }

    /// <summary>
    /// 省略形
    /// </summary>
    public string 省略形
    {
      get { return ed_shortname; }
      set { ed_shortname = value; }
    }
  }
}
