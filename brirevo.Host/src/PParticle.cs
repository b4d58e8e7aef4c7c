/*
 * Represents a particle by its accepted spellings, the first being the representative Text. The
 * static fields cover common particles, and Create builds others from a non-empty list. Contains
 * checks either a single spelling or any spelling of another particle, and equality compares the
 * whole list in order.
 */
using System;
using System.Collections.Generic;

namespace Landero
{
  /// <summary>
  /// 助詞の綴りの一覧です。先頭の綴りが代表の綴りです。
  /// </summary>
  public sealed class PParticle : IPParticle
  {
    public static readonly PParticle を = new PParticle("を");
    public static readonly PParticle へ = new PParticle("へ");
    public static readonly PParticle で = new PParticle("で");
    public static readonly PParticle から = new PParticle("から");
    public static readonly PParticle と = new PParticle("と");
    public static readonly PParticle まで = new PParticle("まで");
    public static readonly PParticle だけ = new PParticle("だけ");
    public static readonly PParticle として = new PParticle("として");
    public static readonly PParticle という = new PParticle("という");
    public static readonly PParticle の = new PParticle(助詞Attribute.デフォルト助詞);

    private readonly string[] names;

    private PParticle(params string[] names)
    {
      this.names = names;
    }

    /// <summary>
    /// 綴りの一覧から助詞を作ります。
    /// </summary>
    public static PParticle Create(params string[] names)
    {
      if (names == null || names.Length == 0)
        throw new ArgumentException("助詞は必ず一つ以上指定してください。", "names");
      // Cloned so that later changes to the caller's array cannot alter this particle's spellings.
      return new PParticle((string[])names.Clone());
    }

    public string Text
    {
      get { return names[0]; }
    }

    public bool Contains(string value)
    {
      return Array.IndexOf(names, value) >= 0;
    }

    public bool Contains(IPParticle key)
    {
      if (key == null) return false;
      var list = new List<string>();
      // Gathers the other particle's spellings through the interface, so any IPParticle can be
      // checked; e.g. a particle holding から and より contains one holding only より.
      key.AddNamesTo(list);
      foreach (var name in list)
        if (Contains(name)) return true;
      return false;
    }

    public void AddNamesTo(List<string> list)
    {
      list.AddRange(names);
    }

    public override bool Equals(object obj)
    {
      var other = obj as PParticle;
      if (other == null || other.names.Length != names.Length) return false;
      for (int i = 0; i < names.Length; i++)
        if (names[i] != other.names[i]) return false;
      return true;
    }

    public override int GetHashCode()
    {
      // Hashing only the first spelling agrees with Equals, because equal particles share every
      // spelling in the same order.
      return names[0].GetHashCode();
    }

    public override string ToString()
    {
      return string.Join("・", names);
    }
  }
}
