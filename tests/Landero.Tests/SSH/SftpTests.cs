using System;
using System.IO;
using System.Linq;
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
        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
        static readonly string host = Setting("LANDERO_SSH_HOST", "127.0.0.1");
        static readonly string port = Setting("LANDERO_SSH_PORT", "2222");
        static readonly string user = Setting("LANDERO_SSH_USER", "landero");
        static readonly string password = Setting("LANDERO_SSH_PASSWORD", "secret");
        static readonly string key = Setting("LANDERO_SSH_KEY", "/tmp/landero-servers/ssh/id_ed25519");

        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", "sftp-" + Guid.NewGuid().ToString("N"));
        readonly string id = Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly byte[] content = Encoding.UTF8.GetBytes("日本語の中身\r\n\0\x7f");

        string Local(string name) => Path.Combine(folder, name);
        string Name => "日本語ファイル" + id + ".txt";
        string NewName => "改名" + id + ".txt";

        /// <summary>The script's console lines (stdout; what Mono's X11 start-up writes to stderr comes after them).</summary>
        static string[] Lines(string script, int count) =>
            LauncherProcess.Run(script).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Take(count).ToArray();

        static string PasswordClient(string secret) =>
            "Sは、SFTPクライアント()\n" +
            "Sのサーバ名を「" + host + "」とする\n" +
            "Sのポートを" + port + "とする\n" +
            "Sのユーザ名を「" + user + "」とする\n" +
            "Sのパスワードを「" + secret + "」とする\n";

        const string TryConnect =
            "例外監視\n  Sを接続する\n  コンソールへ「接続した」を表示して改行する\n" +
            "発生した場合\n  コンソールへ「接続できない」を表示して改行する\n監視終わり\n";

        /// <summary>Upload (Japanese name), rename, download, delete, and deleting again is the script's error.</summary>
        void Transfer(string opening)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local(Name), content);

            string[] lines = Lines(opening + TryConnect +
                "Sで「" + Local(Name) + "」を「./」へアップロードする\n" +
                "Sで「" + Name + "」を「" + NewName + "」へ変更する\n" +
                "Sで「" + NewName + "」を「" + Local("戻り.txt") + "」へダウンロードする\n" +
                "Sで「" + NewName + "」を削除する\n" +
                "例外監視\n  Sで「" + NewName + "」を削除する\n発生した場合\n  コンソールへ「もうない」を表示して改行する\n監視終わり\n" +
                "Sを切断する\n" +
                "コンソールへ「済」を表示して改行する\n", 3);

            Assert.Equal(new[] { "接続した", "もうない", "済" }, lines);
            Assert.Equal(content, File.ReadAllBytes(Local("戻り.txt")));
        }

        [Fact]
        public void PasswordLogin_UploadsRenamesDownloadsAndDeletes()
        {
            Transfer(PasswordClient(password));
        }

        /// <summary>A download or upload that fails leaves the local file free: the next download to it was #901 Sharing violation.</summary>
        [Fact]
        public void FailedTransferLeavesTheLocalFileFree()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local(Name), content);

            string[] lines = Lines(PasswordClient(password) + "Sを接続する\n" +
                "Sで「" + Local(Name) + "」を「./」へアップロードする\n" +
                "例外監視\n  Sで「無" + id + "」を「" + Local("戻り.txt") + "」へダウンロードする\n発生した場合\n  コンソールへ「ない」を表示して改行する\n監視終わり\n" +
                "Sで「" + Name + "」を「" + Local("戻り.txt") + "」へダウンロードする\n" +
                "例外監視\n  Sで「" + Local("戻り.txt") + "」を「無" + id + "/」へアップロードする\n発生した場合\n  コンソールへ「送れない」を表示して改行する\n監視終わり\n" +
                "Sで「" + Name + "」を「" + Local("戻り.txt") + "」へダウンロードする\n" +
                "Sで「" + Name + "」を削除する\n" +
                "コンソールへ「済」を表示して改行する\n", 3);

            Assert.Equal(new[] { "ない", "送れない", "済" }, lines);
            Assert.Equal(content, File.ReadAllBytes(Local("戻り.txt")));
        }

        [Fact]
        public void KeyLogin_DoesTheSame()
        {
            // The key constructor (ホスト名, ユーザ名, パスワード = the key's passphrase, キーファイル) has no port: it uses 22.
            Transfer("Sは、SFTPクライアント(「" + host + "」, 「" + user + "」, 「" + password + "」, 「" + key + "」)\n");
        }

        /// <summary>A member the client lacks (Sの接続状態) is error #130, reported and passed over, in both compiled programs (x_full.exe read it as empty;
        /// an element by a variable on a mail folder, 「トレイのiの件名」, was a NullReferenceException on what that gave).</summary>
        [Theory]
        [InlineData(".exe")]
        [InlineData("_full.exe")]
        public void Compiled_MemberTheClientLacksIsError130(string made)
        {
            string script = Compiler.CompilerTests.Compile("lacks", "Sは、SFTPクライアント()\nコンソールへSの接続状態を表示して改行する\nコンソールへ「続き」を表示して改行する\n", out _);

            string printed = LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made);
            Assert.Contains("エラー:#130", printed);
            Assert.Contains("続き\n", printed);
        }

        [Fact]
        public void WrongPasswordIsTheScriptsError()
        {
            Assert.Equal(new[] { "接続できない" }, Lines(PasswordClient(password + "x") + TryConnect, 1));
        }

        [Fact]
        public void MakesFoldersAndGivesSizeTimeAndLists()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Local(Name), content);
            string remote = "s" + id, file = remote + "/" + Name;

            string[] lines = Lines(PasswordClient(password) + "Sを接続する\n" +
                "Sで「" + remote + "」というディレクトリを作成する\n" +
                "Sで「" + remote + "/下」というディレクトリを作成する\n" +
                "Sで「" + Local(Name) + "」を「" + remote + "/」へアップロードする\n" +
                "Aは、Sで「" + file + "」からファイルサイズを取得したもの\nコンソールへAを表示して改行する\n" +
                "Bは、Sで「" + file + "」から更新日時を取得したもの\nコンソールへBを表示して改行する\n" +
                "Cは、Sで「" + remote + "」からファイル一覧を取得したもの\nコンソールへCを表示して改行する\n" +
                "Dは、Sで「" + remote + "」からディレクトリ一覧を取得したもの\nコンソールへDを表示して改行する\n" +
                "Fは、Sで「" + remote + "」からファイル詳細一覧を取得したもの\nコンソールへFを表示して改行する\n" +
                "Sで「" + file + "」を削除する\n" +
                "Sで「" + remote + "/下」というディレクトリを削除する\n" +
                "Sで「" + remote + "」というディレクトリを削除する\n" +
                "Eは、Sで「.」からディレクトリ一覧を取得したもの\nコンソールへEを表示して改行する\n" +
                "例外監視\n  Sで「" + remote + "」からファイル詳細一覧を取得する\n発生した場合\n  コンソールへエラー情報のメッセージを表示して改行する\n監視終わり\n", 7);

            Assert.Equal(content.Length.ToString(), lines[0]);
            Assert.Contains(DateTime.Now.Year.ToString(), lines[1]);
            Assert.Contains(Name, lines[2]);
            Assert.DoesNotContain("下", lines[2]);
            // ディレクトリ一覧 leaves out . and .., as FTPクライアント's does (was {下,.,..}).
            Assert.Equal("{下}", lines[3]);
            // ファイル詳細一覧 (was 無): a row per file, {name, size, …} as FTPクライアント gives (a row for the folder 下 too was #901 to download); a missing folder is the script's error.
            Assert.Contains("{" + Name + "," + content.Length + ",", lines[4]);
            Assert.DoesNotContain("下", lines[4]);
            Assert.DoesNotContain(remote, lines[5]);
            Assert.StartsWith("パスが見つかりません。", lines[6]);
        }
    }
}
