using System;

namespace Landero
{
  /// <summary>
  /// 実行しているオブジェクト自体を対象とするメソッドに対して指定する識別アトリビュートです。
  /// </summary>
  [AttributeUsage(AttributeTargets.Method , AllowMultiple = false)]
  public class 自分Attribute : 助詞Attribute
  {
    /// <summary>
    /// 識別助詞が複数ある場合は、使用する助詞を先に指定します。<see cref="助詞Attribute"/>
    /// </summary>
    /// <param name="助詞一覧">識別助詞が複数ある場合は、使用する助詞を先に指定します。</param>
    public 自分Attribute( params string[] 助詞一覧 ) : base(助詞一覧) { }
    /// <summary>
    /// 識別助詞を選択します。
    /// </summary>
    /// <param name="助詞">識別助詞を選択します。</param>
    public 自分Attribute( string 助詞 ) : base(助詞) { }
  }

  /// <summary>
  /// 自分を目的語に取るメソッドに付与する識別アトリビュートです。
  /// 「自分」の主語に当たる実行者に対して定義します。
  /// メソッド名を動詞として扱い、「○○を」の記法を利用可能にします。
  /// </summary>
  public sealed class 自分をAttribute : 自分Attribute
  {
    /// <summary>
    /// Fixed to the wo particle.
    /// </summary>
    public 自分をAttribute() : base(助詞Attribute.wo) { }
  }

  /// <summary>
  /// 自分を目的語に取るメソッドに付与する識別アトリビュートです。
  /// 「自分」の主語に当たる実行者に対して定義します。
  /// メソッド名を動詞として扱い、「○○へ」の記法を利用可能にします。
  /// </summary>
  public sealed class 自分へAttribute : 自分Attribute
  {
    /// <summary>
    /// Fixed to the E particle.
    /// </summary>
    public 自分へAttribute() : base(助詞Attribute.E) { }
  }

  /// <summary>
  /// 自分を目的語に取るメソッドに付与する識別アトリビュートです。
  /// 「自分」の主語に当たる実行者に対して定義します。
  /// メソッド名を動詞として扱い、「○○から」の記法を利用可能にします。
  /// </summary>
  public sealed class 自分からAttribute : 自分Attribute
  {
    /// <summary>
    /// Fixed to the kara particle.
    /// </summary>
    public 自分からAttribute() : base(助詞Attribute.kara) { }
  }

  /// <summary>
  /// 自分を目的語に取るメソッドに付与する識別アトリビュートです。
  /// 「自分」の主語に当たる実行者に対して定義します。
  /// メソッド名を動詞として扱い、「○○で」の記法を利用可能にします。
  /// </summary>
  public sealed class 自分でAttribute : 自分Attribute
  {
    /// <summary>
    /// Fixed to the de particle.
    /// </summary>
    public 自分でAttribute() : base(助詞Attribute.de) { }
  }

  /// <summary>
  /// 自分を目的語に取るメソッドに付与する識別アトリビュートです。
  /// 「自分」の主語に当たる実行者に対して定義します。
  /// メソッド名を動詞として扱い、「○○が」の記法を利用可能にします。
  /// </summary>
  public sealed class 自分がAttribute : 自分Attribute
  {
    /// <summary>
    /// Fixed to the ga particle.
    /// </summary>
    public 自分がAttribute() : base(助詞Attribute.ga) { }
  }

  /// <summary>
  /// (特殊アトリビュート) 自分を目的語に取るメソッドに付与する識別アトリビュートです。
  /// 「自分」の主語に当たる実行者に対して定義します。
  /// メソッド名を動詞として扱い、「○○にて」の記法を利用可能にします。
  /// </summary>
  public sealed class 自分にてAttribute : 自分Attribute
  {
    /// <summary>
    /// Two particles are passed, de first and then ni, so that together they form the にて form.
    /// </summary>
    public 自分にてAttribute() : base(助詞Attribute.de, 助詞Attribute.ni) { }
  }
}
