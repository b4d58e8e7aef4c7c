/*
 * Passes 助詞Attribute.ni (に) to its own base by default; the other constructor forwards a
 * caller-chosen particle instead.
 */
using System;

namespace Landero
{
  /// <summary>
  /// 自分を目的語に取るメソッドに付与する識別アトリビュートです。
  /// 「○○に」（または指定した助詞）の記法を利用可能にします。
  /// </summary>
  public sealed class 自分にAttribute : 自分Attribute
  {
    public 自分にAttribute() : base(助詞Attribute.ni) { }
    public 自分にAttribute(string 助詞) : base(助詞) { }
  }
}
