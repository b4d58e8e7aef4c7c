using System.IO;
using DRADETEC.Writer.Header;

namespace DRADETEC.Writer
{
    /// <summary>
    /// メールの1パート (本文、添付ファイル、マルチパート) を表すインターフェイス。
    /// </summary>
    public interface IPart
    {
        /// <summary>パートのヘッダー</summary>
        HeaderCollection Headers { get; }

        /// <summary>パートの本体 (符号化済み) を返す</summary>
        Stream GetBodyStream();
    }
}
