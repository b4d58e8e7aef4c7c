/*
 * Its only constructor requires a particle, which goes to the base unchanged as the single
 * particle.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 「自分の〇〇へ」のように、自分を連体詞として受ける引数に付けるアトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class 自分連体詞Attribute : 助詞Attribute
  {
    public 自分連体詞Attribute(string 助詞) : base(助詞) { }
  }
}
