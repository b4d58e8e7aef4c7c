using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Landero.Tests.FTP
{
    /// <summary>
    /// 簡易FTPクライアント and FTPクライアント from scripts run by the Launcher, against the vsftpd that
    /// tests/servers/start-ftp.sh starts. Settings (defaults match the script): LANDERO_FTP_HOST, LANDERO_FTP_TLS_HOST
    /// (the name in the server's certificate), LANDERO_FTP_PORT, LANDERO_FTP_USER, LANDERO_FTP_PASSWORD,
    /// LANDERO_FTP_CERTS (the Mono certificate store that trusts the server's test CA, given to the Launcher as XDG_CONFIG_HOME).
    /// </summary>
    public class FtpTests
    {
        const string Blocked = "core: 「Fを接続する」 etc. are ambiguous (#117) across the FTP/SFTP/mail clients (requests-core-lib.txt, net 14:11)";

        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
        static readonly string host = Setting("LANDERO_FTP_HOST", "127.0.0.1");
        static readonly string tlsHost = Setting("LANDERO_FTP_TLS_HOST", "localhost");
        static readonly string port = Setting("LANDERO_FTP_PORT", "21");
        static readonly string user = Setting("LANDERO_FTP_USER", "landero");
        static readonly string password = Setting("LANDERO_FTP_PASSWORD", "secret");
        static readonly string certificates = Setting("LANDERO_FTP_CERTS", "/tmp/landero-servers/ftp/config");

        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", "ftp-" + Guid.NewGuid().ToString("N"));
        readonly string remote = "t" + Guid.NewGuid().ToString("N");
        readonly byte[] content = Encoding.UTF8.GetBytes("日本語の中身\r\n\0\x7f");

        string Local(string name) => Path.Combine(folder, name);

        static string[] Lines(string script, IDictionary<string, string> environment = null) =>
            LauncherProcess.Run(script, environment).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

        string SimpleClient(string server, string secret, bool ssl) =>
            "Fは簡易FTPクライアント\n" +
            "Fのサーバ名を「" + server + "」とする\n" +
            "Fのユーザ名を「" + user + "」とする\n" +
            "Fのパスワードを「" + secret + "」とする\n" +
            "FのSSL有効を" + (ssl ? "真" : "偽") + "とする\n";

        /// <summary>Every job of 簡易FTPクライアント in one script; gives its console lines.</summary>
        string[] RunAllJobs(string server, bool ssl)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local("日本語ファイル.txt"), content);
            string file = remote + "/日本語ファイル.txt";
            return Lines(SimpleClient(server, password, ssl) +
                "Fを接続する\n" +
                "Fで「" + remote + "」というディレクトリを作成する\n" +
                "Fで「" + Local("日本語ファイル.txt") + "」を「" + remote + "/」へアップロードする\n" +
                "コンソールへFで「" + file + "」からファイルサイズを取得したものを表示して改行する\n" +
                "コンソールへFで「" + file + "」から更新日時を取得したものを表示して改行する\n" +
                "コンソールへFで「" + remote + "/」からファイル一覧を取得したものを表示して改行する\n" +
                "Fで「" + file + "」を「改名.txt」へ変更する\n" +
                "Fで「" + remote + "/改名.txt」を「" + Local("戻り.txt") + "」へダウンロードする\n" +
                "コンソールへFで「" + remote + "/」からファイル一覧を取得したものを表示して改行する\n" +
                "Fで「" + remote + "/改名.txt」を削除する\n" +
                "Fで「" + remote + "」というディレクトリを削除する\n" +
                "Fを切断する\n" +
                "コンソールへ「済」を表示して改行する\n",
                ssl ? new Dictionary<string, string> { { "XDG_CONFIG_HOME", certificates } } : null);
        }

        void AssertAllJobs(string[] lines)
        {
            Assert.Equal(content.Length.ToString(), lines[0]);
            Assert.Contains(DateTime.Now.Year.ToString(), lines[1]);
            Assert.Contains("日本語ファイル.txt", lines[2]);
            Assert.Contains("改名.txt", lines[3]);
            Assert.DoesNotContain("日本語ファイル.txt", lines[3]);
            Assert.Equal("済", lines[4]);
            Assert.Equal(content, File.ReadAllBytes(Local("戻り.txt")));
        }

        [Fact(Skip = Blocked)]
        public void SimpleClient_UploadsListsRenamesDownloadsAndDeletes()
        {
            AssertAllJobs(RunAllJobs(host, false));
        }

        [Fact(Skip = Blocked)]
        public void SimpleClient_DoesTheSameOverExplicitTls()
        {
            AssertAllJobs(RunAllJobs(tlsHost, true));
        }

        [Fact(Skip = Blocked)]
        public void SimpleClient_WrongPasswordIsTheScriptsError()
        {
            string[] lines = Lines(SimpleClient(host, password + "x", false) +
                "例外監視\n  Fを接続する\n  コンソールへ「接続した」を表示して改行する\n" +
                "発生した場合\n  コンソールへ「接続できない」を表示して改行する\n監視終わり\n");

            Assert.Equal("接続できない", lines[0]);
        }

        [Fact(Skip = Blocked)]
        public void SimpleClient_RefusesAServerItsCertificateStoreDoesNotTrust()
        {
            string[] lines = Lines(SimpleClient(tlsHost, password, true) +
                "例外監視\n  Fを接続する\n  コンソールへ「接続した」を表示して改行する\n" +
                "発生した場合\n  コンソールへ「接続できない」を表示して改行する\n監視終わり\n",
                new Dictionary<string, string> { { "XDG_CONFIG_HOME", folder } });

            Assert.Equal("接続できない", lines[0]);
        }

        string Client(string secret) =>
            "CはFTPクライアント\n" +
            "Cのサーバ名を「" + host + "」とする\n" +
            "Cのポート番号を" + port + "とする\n" +
            "Cのユーザ名を「" + user + "」とする\n" +
            "Cのパスワードを「" + secret + "」とする\n" +
            "もしCを接続したものなら\n  コンソールへ「接続した」を表示して改行する\n" +
            "他なら\n  コンソールへ「接続できない」を表示して改行する\nもし終わり\n";

        [Fact(Skip = Blocked)]
        public void Client_UploadsListsDownloadsAndDeletesAFolder()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local("日本語ファイル.txt"), content);

            string[] lines = Lines(Client(password) +
                "Cで「" + remote + "」というディレクトリを作成する\n" +
                "Cで「" + Local("日本語ファイル.txt") + "」を「" + remote + "/」へアップロードする\n" +
                "コンソールへCで「" + remote + "/日本語ファイル.txt」からファイルサイズを取得したものを表示して改行する\n" +
                "コンソールへCで「" + remote + "」からファイル一覧を取得したものを表示して改行する\n" +
                "Cで「" + remote + "/日本語ファイル.txt」を「" + Local("戻り.txt") + "」へダウンロードする\n" +
                "Cで「" + remote + "」というディレクトリを削除する\n" +
                "Cを切断する\n");

            Assert.Equal("接続した", lines[0]);
            Assert.Equal(content.Length.ToString(), lines[1]);
            Assert.Contains("日本語ファイル.txt", lines[2]);
            Assert.Equal(content, File.ReadAllBytes(Local("戻り.txt")));
        }

        [Fact(Skip = Blocked)]
        public void Client_WrongPasswordGivesFalse()
        {
            Assert.Equal("接続できない", Lines(Client(password + "x"))[0]);
        }
    }
}
