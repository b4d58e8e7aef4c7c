/*
 * Creates, deletes and tests for folders on behalf of scripts, checking write access through the
 * host's IPSecurityService before changing the file system. SetHost must run first, since both the
 * security service and the host used to build the returned フォルダ情報 come from it. Only the existence
 * test skips the security check.
 */
namespace Landero.CoreLibrary
{
    using System.IO;

    /// <summary>
    /// フォルダ操作に関する機能を提供する種類です。
    /// </summary>
    [種類(DocUrl = @"/core/folder.htm")]
    public class フォルダ操作 : ILanderoGlobalClass, ILanderoStaticClass, ISetHost
    {
        IPSecurityService security;
        IreHost host;

        /// <summary>
        /// 指定した場所にフォルダを作成する。
        /// </summary>
        /// <param name="新しいフォルダ名">新しいフォルダの名前</param>
        /// <param name="作成先">新しいフォルダを作成する場所</param>
        /// <returns>作成したフォルダを参照するフォルダ情報</returns>
        [手順名("フォルダを", "作成")]
        public フォルダ情報 フォルダを作成([というAttribute]string 新しいフォルダ名, [へ]string 作成先)
        {
            // An empty destination means the process's current directory, made absolute with
            // GetFullPath.
            if (作成先.Length == 0)
            {
                作成先 = Path.GetFullPath(".");
            }
            作成先 = brirevo.FileUtils.YenSuffix(作成先);
            // Write access is demanded for the destination folder before the new path is even
            // built.
            this.security.Demand(作成先, FileAccess.Write);

            var fullpath = Path.Combine(作成先, 新しいフォルダ名);
            // The new folder's own absolute path is demanded too, so a relative name is checked
            // where it actually resolves.
            this.security.Demand(brirevo.FileUtils.YenSuffix(Path.GetFullPath(fullpath)), FileAccess.Write);
            // Only the parent has to exist; CreateDirectory succeeds without error when the folder
            // is already there.
            if (Directory.Exists(作成先))
            {
                Directory.CreateDirectory(fullpath);
            }
            else
            {
                throw new LanderoInternalException(PErrors.存在しない場所のファイルが操作された,
                    作成先);
            }
            return フォルダ情報.Create(fullpath,
                this.host);
        }

        /// <summary>
        /// 指定したフォルダを再帰的に削除する。
        /// </summary>
        /// <param name="フォルダ名">削除するフォルダ名</param>
        [手順名("フォルダを", "削除")]
        public void フォルダを削除([というAttribute]string フォルダ名)
        {
            this.security.Demand(フォルダ名, FileAccess.Write);

            // Deletion is recursive and removes all contents; a missing folder is reported as an
            // error instead of being ignored.
            if (Directory.Exists(フォルダ名))
            {
                Directory.Delete(フォルダ名, true);
            }
            else
            {
                throw new LanderoInternalException(PErrors.存在しない場所のファイルが操作された,
                    フォルダ名);
            }
        }

        /// <summary>
        /// 指定したフォルダが存在するかどうかを検査する。
        /// </summary>
        /// <param name="フォルダ名">検査するパス</param>
        /// <returns>存在ならtrue</returns>
        [手順名("フォルダが", "存在")]
        public bool フォルダが存在([というAttribute]string フォルダ名)
        {
            return Directory.Exists(フォルダ名);
        }

        /// <summary>
        /// ホストを設定する。
        /// </summary>
        /// <param name="host">ホスト</param>
        public void SetHost(IreHost host)
        {
            this.host = host;
            this.security = host.GetSerivce<IPSecurityService>();
        }
    }
}
