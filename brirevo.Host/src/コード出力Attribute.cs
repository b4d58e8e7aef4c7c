/*
 * Class-level marker that stores a verb string in a public field and a container-creation flag in
 * a private field with no accessor.
 */
using System;

namespace Landero
{
    /// <summary>
    /// 各コードを出力する関数を宣言しているクラスにつける識別アトリビュートです。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class コード出力Attribute : Attribute
    {
      //　文書の登場が予定されている動詞
      public readonly string CreationVerb;

      // コンテナを作成するか
      private readonly bool createContainerObject;

      /// <param name="creationVerb">文書の登場が予定されている動詞</param>
      /// <param name="createContainerObject">コンテナを作成するか</param>
      public コード出力Attribute( string creationVerb, bool createContainerObject )
      {
        // Stored as given, so a null verb is kept as null.
        CreationVerb = creationVerb;
        this.createContainerObject = createContainerObject;
      }
    }
}
