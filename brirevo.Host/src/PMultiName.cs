/*
 * Keeps a fixed list of alternative names matched exactly by Contains; Text is the first name, or
 * null for an empty list.
 */
namespace Landero
{
  /// <summary>
  /// 複数の名前です。先頭の名前が代表の名前です。
  /// </summary>
  public class PMultiName : IPName
  {
    public readonly string[] Names;

    public PMultiName(params string[] names)
    {
      // Stores the caller's array itself, so later changes to it show here.
      this.Names = names;
    }

    public bool Contains(string value)
    {
      return System.Array.IndexOf(Names, value) >= 0;
    }

    public int Length
    {
      get { return Names.Length; }
    }

    public string Text
    {
      get { return Names.Length > 0 ? Names[0] : null; }
    }

    public string this[int index]
    {
      get { return Names[index]; }
    }

    public override string ToString()
    {
      return string.Join("・", Names);
    }
  }
}
