/*
 * The number word is kept apart in MeasureWord; only the particle reaches the base, as its
 * one-item particle list.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「3列を」のように、数詞と助詞で受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public class 序数詞Attribute : 助詞Attribute
  {
    /// <summary>
    /// 数の後に付く言葉（「列」など）です。
    /// </summary>
    public readonly string MeasureWord;

    public 序数詞Attribute(string 数詞, string 助詞) : base(助詞)
    {
      MeasureWord = 数詞;
    }
  }
}
