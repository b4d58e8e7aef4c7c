/*
 * Runs scripts through the Launcher that drive the script language's two FTP client objects
 * against a live FTP server, then checks their console lines and the bytes of local files. Each
 * test builds a script by joining a client set-up prefix (SimpleClient or Client) to its commands,
 * and Lines keeps only the first few non-empty stdout lines. Those lines are compared with fixed
 * markers the script prints. Server settings are read once from environment variables into static
 * fields. Each test instance gets its own temp folder and short id, so remote names do not
 * collide.
 */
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
        /// <summary>
        /// An unset variable (null) takes the fallback; a variable set to an empty value is kept as
        /// it is.
        /// </summary>
        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
        static readonly string host = Setting("LANDERO_FTP_HOST", "127.0.0.1");
        static readonly string tlsHost = Setting("LANDERO_FTP_TLS_HOST", "localhost");
        static readonly string port = Setting("LANDERO_FTP_PORT", "21");
        static readonly string user = Setting("LANDERO_FTP_USER", "landero");
        static readonly string password = Setting("LANDERO_FTP_PASSWORD", "secret");
        static readonly string certificates = Setting("LANDERO_FTP_CERTS", "/tmp/landero-servers/ftp/config");

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder; it is
        /// created only by the tests that write local files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", "ftp-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The first 8 hex digits of a GUID, appended to every remote name so tests sharing the
        /// server do not touch each other's files.
        /// </summary>
        readonly string id = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// CRLF, NUL and DEL are in the content, so any line-ending or text conversion during
        /// transfer shows up in the byte comparison after download.
        /// </summary>
        readonly byte[] content = Encoding.UTF8.GetBytes("日本語の中身\r\n\0\x7f");

        string Local(string name) => Path.Combine(folder, name);
        string Name => "日本語ファイル" + id + ".txt";
        string NewName => "改名" + id + ".txt";

        /// <summary>The script's console lines (stdout; what Mono's X11 start-up writes to stderr comes after them).</summary>
        static string[] Lines(string script, int count, IDictionary<string, string> environment = null) =>
            LauncherProcess.Run(script, environment).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Take(count).ToArray();

        /// <summary>
        /// Gives the Launcher XDG_CONFIG_HOME, which is where it finds the Mono certificate store
        /// that decides which server certificates are trusted.
        /// </summary>
        static IDictionary<string, string> Trusting(string store) => new Dictionary<string, string> { { "XDG_CONFIG_HOME", store } };

        /// <summary>
        /// The values are spliced between 「」 without escaping; ssl chooses 真 or 偽 for SSL有効.
        /// </summary>
        static string SimpleClient(string server, string secret, bool ssl) =>
            "Fは、簡易FTPクライアント()\n" +
            "Fのサーバ名を「" + server + "」とする\n" +
            "Fのユーザ名を「" + user + "」とする\n" +
            "Fのパスワードを「" + secret + "」とする\n" +
            "FのSSL有効を" + (ssl ? "真" : "偽") + "とする\n";

        /// <summary>
        /// Connecting inside the script's exception guard turns a failed logon into a printed
        /// 接続できない line instead of ending the script.
        /// </summary>
        const string TryConnect =
            "例外監視\n  Fを接続する\n  コンソールへ「接続した」を表示して改行する\n" +
            "発生した場合\n  コンソールへ「接続できない」を表示して改行する\n監視終わり\n";

        /// <summary>Upload (Japanese name), rename, download, delete, and deleting again is the script's error.</summary>
        void TransferWithSimpleClient(string server, bool ssl, IDictionary<string, string> environment)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local(Name), content);

            // Three lines are expected: 接続した, then もうない because the second delete fails inside its
            // guard, then 済.
            string[] lines = Lines(SimpleClient(server, password, ssl) + TryConnect +
                "Fで「" + Local(Name) + "」を「/」へアップロードする\n" +
                "Fで「" + Name + "」を「" + NewName + "」へ変更する\n" +
                "Fで「" + NewName + "」を「" + Local("戻り.txt") + "」へダウンロードする\n" +
                "Fで「" + NewName + "」を削除する\n" +
                "例外監視\n  Fで「" + NewName + "」を削除する\n発生した場合\n  コンソールへ「もうない」を表示して改行する\n監視終わり\n" +
                "Fを切断する\n" +
                "コンソールへ「済」を表示して改行する\n", 3, environment);

            Assert.Equal(new[] { "接続した", "もうない", "済" }, lines);
            Assert.Equal(content, File.ReadAllBytes(Local("戻り.txt")));
        }

        [Fact]
        public void SimpleClient_UploadsRenamesDownloadsAndDeletes()
        {
            TransferWithSimpleClient(host, false, null);
        }

        [Fact]
        public void SimpleClient_DoesTheSameOverExplicitTls()
        {
            // Uses tlsHost, the name in the server's certificate, and the store that trusts the
            // test CA, so the TLS handshake can succeed.
            TransferWithSimpleClient(tlsHost, true, Trusting(certificates));
        }

        [Fact]
        public void SimpleClient_WrongPasswordIsTheScriptsError()
        {
            // Appending "x" makes the password wrong, so only the guard's failure line is printed.
            Assert.Equal(new[] { "接続できない" }, Lines(SimpleClient(host, password + "x", false) + TryConnect, 1));
        }

        [Fact]
        public void SimpleClient_LogsOnWithThePasswordSetAfterAWrongOne()
        {
            // The same client connects again after its password is corrected, so an earlier failed
            // logon must not block a later one.
            Assert.Equal(new[] { "接続できない", "接続した" },
                Lines(SimpleClient(host, password + "x", false) + TryConnect + "Fのパスワードを「" + password + "」とする\n" + TryConnect, 2));
        }

        [Fact]
        public void SimpleClient_RefusesAServerItsCertificateStoreDoesNotTrust()
        {
            // The test folder holds no certificate store that trusts the test CA, so the TLS
            // connect must fail.
            Assert.Equal(new[] { "接続できない" }, Lines(SimpleClient(tlsHost, password, true) + TryConnect, 1, Trusting(folder)));
        }

        [Fact]
        public void SimpleClient_MakesAFolderAndGivesSizeTimeAndLists()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local(Name), content);
            // The file is uploaded into a fresh remote directory named t plus the id, so the
            // listings can be checked for it.
            string remote = "t" + id, file = remote + "/" + Name;

            string[] lines = Lines(SimpleClient(host, password, false) + "Fを接続する\n" +
                "Fで「" + remote + "」というディレクトリを作成する\n" +
                "Fで「" + Local(Name) + "」を「" + remote + "/」へアップロードする\n" +
                "Aは、Fで「" + file + "」からファイルサイズを取得したもの\nコンソールへAを表示して改行する\n" +
                "Bは、Fで「" + file + "」から更新日時を取得したもの\nコンソールへBを表示して改行する\n" +
                "Cは、Fで「" + remote + "/」からファイル一覧を取得したもの\nコンソールへCを表示して改行する\n" +
                "Dは、Fで「" + remote + "/」からファイル詳細一覧を取得したもの\nコンソールへDを表示して改行する\n" +
                "Fで「" + file + "」を削除する\n" +
                "Fで「" + remote + "」というディレクトリを削除する\n" +
                "Eは、Fで「/」からファイル一覧を取得したもの\nコンソールへEを表示して改行する\n", 5);

            // The size prints as the decimal byte count of content.
            Assert.Equal(content.Length.ToString(), lines[0]);
            Assert.Contains(DateTime.Now.Year.ToString(), lines[1]);
            Assert.Contains(Name, lines[2]);
            Assert.Contains(Name, lines[3]);
            // The last line lists the root after the directory is deleted, so the directory name
            // must be gone.
            Assert.DoesNotContain(remote, lines[4]);
        }

        /// <summary>
        /// FTPクライアント's 接続 gives a truth value tested with もし, so a failed connect prints 接続できない
        /// rather than raising.
        /// </summary>
        string Client(string secret) =>
            "Cは、FTPクライアント()\n" +
            "Cのサーバ名を「" + host + "」とする\n" +
            "Cのポート番号を" + port + "とする\n" +
            "Cのユーザ名を「" + user + "」とする\n" +
            "Cのパスワードを「" + secret + "」とする\n" +
            "もしCを接続したものなら\n  コンソールへ「接続した」を表示して改行する\n" +
            "他なら\n  コンソールへ「接続できない」を表示して改行する\nもし終わり\n";

        [Fact]
        public void Client_UploadsRenamesDownloadsAndDeletes()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local(Name), content);

            // This client uploads to "./", the server's current directory, where the rename and
            // download then find the file.
            string[] lines = Lines(Client(password) +
                "Cで「" + Local(Name) + "」を「./」へアップロードする\n" +
                "Cで「" + Name + "」を「" + NewName + "」へ変更する\n" +
                "Cで「" + NewName + "」を「" + Local("戻り.txt") + "」へダウンロードする\n" +
                "Cで「" + NewName + "」を削除する\n" +
                "Cを切断する\n" +
                "コンソールへ「済」を表示して改行する\n", 2);

            Assert.Equal(new[] { "接続した", "済" }, lines);
            Assert.Equal(content, File.ReadAllBytes(Local("戻り.txt")));
        }

        [Fact]
        public void Client_ListsAFolderAgainAfterMakingAndDeletingAFolderInIt()
        {
            // The list of "." was kept from before (the change forgot only the list of "", its parent as spelled).
            string remote = "d" + id, list = "Lは、Cで「.」からディレクトリ一覧を取得したもの\nコンソールへLを表示して改行する\n";

            // The list of "." is printed before the directory is made, after it is made, and after
            // it is deleted; lines[0] is the connect line.
            string[] lines = Lines(Client(password) + list +
                "Cで「" + remote + "」というディレクトリを作成する\n" + list +
                "Cで「" + remote + "」というディレクトリを削除する\n" + list, 4);

            Assert.DoesNotContain(remote, lines[1]);
            Assert.Contains(remote, lines[2]);
            Assert.DoesNotContain(remote, lines[3]);
        }

        [Fact]
        public void Client_WrongPasswordGivesFalse()
        {
            Assert.Equal(new[] { "接続できない" }, Lines(Client(password + "x"), 1));
        }

        /// <summary>A closed port is 接続's false too (was #901 Connection refused).</summary>
        [Fact]
        public void Client_ClosedPortGivesFalse()
        {
            // Swaps the configured port for port 1 so the connect meets a closed port and must
            // give false.
            Assert.Equal(new[] { "接続できない" }, Lines(Client(password).Replace("ポート番号を" + port, "ポート番号を1"), 1));
        }
    }
}
