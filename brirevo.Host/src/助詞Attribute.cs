/*
 * Holds the particles a parameter or method accepts; the one-, two- and three-string constructors
 * all wrap their arguments in an array for the params constructor, which fills Particle.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 引数が受ける助詞を挙げるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method, AllowMultiple = false)]
  public class 助詞Attribute : Attribute
  {
    /// <summary>
    /// Shared particle spellings that the derived attributes pass to the base constructor.
    /// </summary>
    public const string wo = "を";
    public const string E = "へ";
    public const string kara = "から";
    public const string de = "で";
    public const string ga = "が";
    public const string ni = "に";
    /// <summary>
    /// 助詞を付けずに利用できる既定の助詞です（「〇〇の個数」の「の」）。
    /// </summary>
    public const string デフォルト助詞 = "の";

    /// <summary>
    /// 受ける助詞の一覧です。
    /// </summary>
    public readonly IPParticle Particle;

    /// <param name="助詞">助詞</param>
    public 助詞Attribute(string 助詞) : this(new string[] { 助詞 }) { }
    public 助詞Attribute(string 助詞1, string 助詞2) : this(new string[] { 助詞1, 助詞2 }) { }
    public 助詞Attribute(string 助詞1, string 助詞2, string 助詞3) : this(new string[] { 助詞1, 助詞2, 助詞3 }) { }
    /// <param name="助詞一覧">複数ある場合は、使用する助詞を先に指定します。</param>
    public 助詞Attribute(params string[] 助詞一覧)
    {
      // A null or empty list leaves Particle null, so code reading this attribute must allow for
      // no particle list.
      if (助詞一覧 != null && 助詞一覧.Length > 0)
        Particle = PParticle.Create(助詞一覧);
    }
  }
}
