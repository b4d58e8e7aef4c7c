using System.Collections.Generic;

namespace Landero.Model
{
    /// <summary>
    /// 種類の中に書かれたコード要素 (手順、設定項目、文、空行 ...) の一覧です。
    /// </summary>
    public class CodeElementCollection : List<ICodeElement>, ICodeElementCollection
    {
        /// <summary>
        /// 各行の前に置く字下げを取得または設定します。
        /// </summary>
        public string Indent { get; set; }
    }
}
