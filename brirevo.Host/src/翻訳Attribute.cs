using System;

namespace Landero
{
  /// <summary>
  /// 翻訳で利用するアトリビュートです。
  /// </summary>
  public class 翻訳Attribute : Attribute
  {
    /// <summary>
    /// 翻訳する際に利用する言語のコードです。
    /// </summary>
    public readonly string Code;

    /// <param name="code">翻訳する際に利用する言語のコードです。</param>
    public 翻訳Attribute( string code )
    {
      // No AttributeUsage is declared, so the attribute may be placed on any target.
      Code = code;
    }

  }
}
