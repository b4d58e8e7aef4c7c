using System;

namespace Landero
{
  /// <summary>
  /// 「90度で」「3回」のように、助数詞を付けた数で受ける引数に付けるアトリビュートです。
  /// 助詞を略したときは、助数詞そのものが助詞の役をします。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class 助数詞Attribute : 序数詞Attribute
  {
    public 助数詞Attribute(string 助数詞) : base(助数詞, 助数詞) { }
    public 助数詞Attribute(string 助数詞, string 助詞) : base(助数詞, 助詞) { }
  }
}
