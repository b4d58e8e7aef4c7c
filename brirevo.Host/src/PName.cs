/*
 * Splits one name at each '/' into alternative names; ToString still returns the unsplit text.
 */
namespace Landero
{
  /// <summary>
  /// 一つの名前です。
  /// </summary>
  public class PName : IPName
  {
    private readonly string name;
    private readonly string[] names;

    /// <summary>「消す/削除」 holds two names: each name between slashes is one.</summary>
    public PName(string name)
    {
      this.name = name;
      // A name without '/' gives one entry, and "a//b" gives three, with an empty middle one that
      // Contains("") matches.
      this.names = name.Split('/');
    }

    public bool Contains(string value)
    {
      return System.Array.IndexOf(names, value) >= 0;
    }

    public int Length
    {
      get { return names.Length; }
    }

    public string Text
    {
      get { return names[0]; }
    }

    public string this[int index]
    {
      get { return names[index]; }
    }

    public override string ToString()
    {
      return name;
    }
  }
}
