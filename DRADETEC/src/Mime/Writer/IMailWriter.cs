using System.IO;

namespace DRADETEC.Writer
{
    /// <summary>
    /// 送信できる形のメールを作るクラスを表すインターフェイス。
    /// </summary>
    public interface IMailWriter
    {
        /// <summary>メールのソース (ヘッダーと本文) を返す</summary>
        Stream GetData();
    }
}
