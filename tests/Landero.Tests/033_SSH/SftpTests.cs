using System;
using System.IO;
using System.Text;
using Xunit;

namespace Landero.Tests.SSH
{
    /// <summary>
    /// SFTPクライアント from scripts run by the Launcher, against the sshd that tests/servers/start-ssh.sh starts.
    /// Settings (defaults match the script): LANDERO_SSH_HOST, LANDERO_SSH_PORT, LANDERO_SSH_USER, LANDERO_SSH_PASSWORD,
    /// LANDERO_SSH_KEY (a private key the server accepts; its passphrase is the password).
    /// </summary>
    public class SftpTests
    {
        const string Blocked = "core: 「Sを接続する」 etc. are ambiguous (#117) across the FTP/SFTP/mail clients (requests-core-lib.txt, net 14:11)";

        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
        static readonly string host = Setting("LANDERO_SSH_HOST", "127.0.0.1");
        static readonly string port = Setting("LANDERO_SSH_PORT", "2222");
        static readonly string user = Setting("LANDERO_SSH_USER", "landero");
        static readonly string password = Setting("LANDERO_SSH_PASSWORD", "secret");
        static readonly string key = Setting("LANDERO_SSH_KEY", "/tmp/landero-servers/ssh/id_ed25519");

        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", "sftp-" + Guid.NewGuid().ToString("N"));
        readonly string remote = "s" + Guid.NewGuid().ToString("N");
        readonly byte[] content = Encoding.UTF8.GetBytes("日本語の中身\r\n\0\x7f");

        string Local(string name) => Path.Combine(folder, name);

        static string[] Lines(string script) =>
            LauncherProcess.Run(script).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

        static string PasswordClient(string secret) =>
            "SはSFTPクライアント\n" +
            "Sのサーバ名を「" + host + "」とする\n" +
            "Sのポートを" + port + "とする\n" +
            "Sのユーザ名を「" + user + "」とする\n" +
            "Sのパスワードを「" + secret + "」とする\n";

        /// <summary>Every job of SFTPクライアント after the given opening lines; gives the console lines.</summary>
        string[] RunAllJobs(string opening)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local("日本語ファイル.txt"), content);
            string file = remote + "/日本語ファイル.txt";
            return Lines(opening +
                "Sを接続する\n" +
                "Sで「" + remote + "」というディレクトリを作成する\n" +
                "Sで「" + remote + "/下」というディレクトリを作成する\n" +
                "Sで「" + Local("日本語ファイル.txt") + "」を「" + remote + "/」へアップロードする\n" +
                "コンソールへSで「" + file + "」からファイルサイズを取得したものを表示して改行する\n" +
                "コンソールへSで「" + file + "」から更新日時を取得したものを表示して改行する\n" +
                "コンソールへSで「" + remote + "」からファイル一覧を取得したものを表示して改行する\n" +
                "コンソールへSで「" + remote + "」からディレクトリ一覧を取得したものを表示して改行する\n" +
                "Sで「" + file + "」を「" + remote + "/改名.txt」へ変更する\n" +
                "Sで「" + remote + "/改名.txt」を「" + Local("戻り.txt") + "」へダウンロードする\n" +
                "Sで「" + remote + "/改名.txt」を削除する\n" +
                "Sで「" + remote + "/下」というディレクトリを削除する\n" +
                "Sで「" + remote + "」というディレクトリを削除する\n" +
                "Sを切断する\n" +
                "コンソールへ「済」を表示して改行する\n");
        }

        void AssertAllJobs(string[] lines)
        {
            Assert.Equal(content.Length.ToString(), lines[0]);
            Assert.Contains(DateTime.Now.Year.ToString(), lines[1]);
            Assert.Contains("日本語ファイル.txt", lines[2]);
            Assert.DoesNotContain("下", lines[2]);
            Assert.Contains("下", lines[3]);
            Assert.Equal("済", lines[4]);
            Assert.Equal(content, File.ReadAllBytes(Local("戻り.txt")));
        }

        [Fact(Skip = Blocked)]
        public void PasswordLogin_UploadsListsRenamesDownloadsAndDeletes()
        {
            AssertAllJobs(RunAllJobs(PasswordClient(password)));
        }

        [Fact(Skip = Blocked + "; and the script form of constructor arguments (same file)")]
        public void KeyLogin_DoesTheSame()
        {
            // The key constructor (ホスト名, ユーザ名, パスワード = the key's passphrase, キーファイル) has no port: it uses 22.
            AssertAllJobs(RunAllJobs("Sは、SFTPクライアント(「" + host + "」, 「" + user + "」, 「" + password + "」, 「" + key + "」)\n"));
        }

        [Fact(Skip = Blocked)]
        public void WrongPasswordIsTheScriptsError()
        {
            string[] lines = Lines(PasswordClient(password + "x") +
                "例外監視\n  Sを接続する\n  コンソールへ「接続した」を表示して改行する\n" +
                "発生した場合\n  コンソールへ「接続できない」を表示して改行する\n監視終わり\n");

            Assert.Equal("接続できない", lines[0]);
        }

        [Fact(Skip = Blocked)]
        public void MissingPathIsTheScriptsError()
        {
            string[] lines = Lines(PasswordClient(password) + "Sを接続する\n" +
                "例外監視\n  Sで「" + remote + "/ない.txt」を削除する\n" +
                "発生した場合\n  コンソールへ「見つからない」を表示して改行する\n監視終わり\n");

            Assert.Equal("見つからない", lines[0]);
        }
    }
}
