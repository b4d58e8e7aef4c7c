/*
 * Both constructors reduce to the base's single-string form: the counter word alone, or the
 * counter and the particle concatenated with nothing between them.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「90度で」「3回」のように、助数詞を付けた数で受ける引数に付けるアトリビュートです。
  /// 助数詞に助詞を続けた語（「度で」）が一つの助詞になります。助詞を略したときは、助数詞そのものが助詞の役を
  /// します（[助詞("だけ", "度")] の「度」と同じく、数の後の単位数詞として読まれます）。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class 助数詞Attribute : 助詞Attribute
  {
    public 助数詞Attribute(string 助数詞) : base(助数詞) { }
    public 助数詞Attribute(string 助数詞, string 助詞) : base(助数詞 + 助詞) { }
  }
}
