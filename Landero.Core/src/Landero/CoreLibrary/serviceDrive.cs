/*
 * Exposes drive queries to scripts: 一覧 returns the logical drive names from
 * Directory.GetLogicalDrives on every read, ドライブが利用できる reports DriveInfo.IsReady for a name, and
 * 取得 wraps a name in a ドライブ情報.
 */
namespace Landero.CoreLibrary
{
    using System.IO;

    /// <summary>
    /// ドライブ名を取得するための種類です。
    /// </summary>
    [種類(DocUrl = @"/core/drive.htm")]
    [説明("ドライブ名を取得するための種類です。")]
    public class ドライブ : ILanderoStaticClass
    {
        /// <summary>
        /// パソコンに接続されたドライブの一覧を表します
        /// </summary>
        [説明("パソコンに接続されたドライブの一覧を表します")]
        [要求動作(RequireActions.ドライブを見ること)]
        [設定項目("一覧")]
        public string[] 一覧
        {
            get
            {
                return Directory.GetLogicalDrives();
            }
        }

        /// <summary>
        /// ドライブが利用できるかどうかを取得する。
        /// </summary>
        /// <param name="ドライブ名">ドライブ名</param>
        /// <returns>利用できるかどうか</returns>
        [手順("利用できる", 固定=true)]
        [自分が]
        public bool ドライブが利用できる([というAttribute]string ドライブ名)
        {
            // DriveInfo rejects a name that is not a valid drive with an ArgumentException, so
            // such input throws instead of returning false.
            var di = new DriveInfo(ドライブ名);
            return di.IsReady;
        }

        /// <summary>
        /// ドライブ名からドライブ情報を取得する。
        /// </summary>
        /// <param name="ドライブ名">ドライブ名</param>
        /// <returns>ドライブ情報</returns>
        [動詞("取得")]
        [自分を]
        public ドライブ情報 取得([というAttribute]string ドライブ名)
        {
            return new ドライブ情報(ドライブ名);
        }
    }
}
