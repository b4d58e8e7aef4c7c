namespace Landero
{
  /// <summary>
  /// 一つの名前です。
  /// </summary>
  public class PName : IPName
  {
    private readonly string name;

    public PName(string name)
    {
      this.name = name;
    }

    public bool Contains(string value)
    {
      return name == value;
    }

    public int Length
    {
      get { return 1; }
    }

    public string Text
    {
      get { return name; }
    }

    public string this[int index]
    {
      get
      {
        if (index != 0) throw new System.IndexOutOfRangeException();
        return name;
      }
    }

    public override string ToString()
    {
      return name;
    }
  }
}
