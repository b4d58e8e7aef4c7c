using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Xunit;

namespace Landero.Tests.Network
{
    /// <summary>
    /// ネットワーク from scripts run by the Launcher. The address asked about is this machine's: the setting
    /// LANDERO_NET_HOST (127.0.0.1 by default).
    /// </summary>
    public class NetworkTests
    {
        static readonly string host = Environment.GetEnvironmentVariable("LANDERO_NET_HOST") ?? "127.0.0.1";

        /// <summary>The script's console lines (stdout; what Mono's X11 start-up writes to stderr comes after them).</summary>
        static string[] Lines(string script, int count) =>
            LauncherProcess.Run(script).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Take(count).ToArray();

        [Fact]
        public void Script_ReadsHostNameAddressAndAvailability()
        {
            string[] lines = Lines(
                "コンソールへネットワークのホスト名を表示して改行する\n" +
                "コンソールへネットワークのIPアドレスを表示して改行する\n" +
                "もしネットワークのネットワーク利用状態なら\n  コンソールへ「利用可」を表示して改行する\n" +
                "他なら\n  コンソールへ「利用不可」を表示して改行する\nもし終わり\n", 3);

            Assert.Equal(Dns.GetHostName(), lines[0]);
            Assert.Contains(lines[1], Dns.GetHostEntry(Dns.GetHostName()).AddressList.Select(a => a.ToString()));
            Assert.Equal(NetworkInterface.GetIsNetworkAvailable() ? "利用可" : "利用不可", lines[2]);
        }

        [Fact]
        public void Script_ResolvesAnAddressToItsHostName()
        {
            string[] lines = Lines("コンソールへネットワークで「" + host + "」を解決したものを表示して改行する\n", 1);

            Assert.Equal(new[] { Dns.GetHostEntry(host).HostName }, lines);
        }

        [Fact]
        public void Ping_AnswersForThisMachineWithOrWithoutATimeAndNotForANameThatDoesNotResolve()
        {
            string[] lines = Lines(
                "もしネットワークで「" + host + "」へ1000までPingしたものなら\n  コンソールへ「応答あり」を表示して改行する\n" +
                "他なら\n  コンソールへ「応答なし」を表示して改行する\nもし終わり\n" +
                "もしネットワークで「nosuchhost.invalid」へ1000までPingしたものなら\n  コンソールへ「応答あり」を表示して改行する\n" +
                "他なら\n  コンソールへ「応答なし」を表示して改行する\nもし終わり\n" +
                // Without the time (left out: 0) Send's own timeout is used (was a timeout of 0 ms: never an answer).
                "もしネットワークで「" + host + "」へPingしたものなら\n  コンソールへ「応答あり」を表示して改行する\n" +
                "他なら\n  コンソールへ「応答なし」を表示して改行する\nもし終わり\n", 3);

            Assert.Equal(new[] { "応答あり", "応答なし", "応答あり" }, lines);
        }

        [Fact]
        public void Script_TurnsAHostNameIntoItsAddress()
        {
            string[] lines = Lines("Aは、ネットワークで「localhost」をIPアドレスへ変換したもの\nコンソールへAを表示して改行する\n", 1);

            Assert.Equal(new[] { Dns.GetHostEntry("localhost").AddressList[0].ToString() }, lines);
        }

        /// <summary>
        /// The address comes back in the form the code gives: its format string is a lost entry of
        /// Landero.Network's StringTable. An address no interface or neighbour holds gives nothing.
        /// </summary>
        [Fact]
        public void Script_ReadsTheMacAddressOfALocalAddressAndNothingForAnUnknownOne()
        {
            string[] lines = Lines(
                "Aは、ネットワークで「127.0.0.1」からMACアドレスを取得したもの\nコンソールへ「<」&A&「>」を表示して改行する\n" +
                "Bは、ネットワークで「192.0.2.77」からMACアドレスを取得したもの\nコンソールへ「<」&B&「>」を表示して改行する\n", 2);

            Assert.NotEqual("<>", lines[0]);
            Assert.Equal("<>", lines[1]);
        }

        [Fact]
        public void Script_ListsDomainsComputersAndSharedFoldersOfTheNetworkNeighbourhood()
        {
            string[] lines = Lines(
                "コンソールへマイネットワークのドメイン一覧の個数を表示して改行する\n" +
                "コンソールへマイネットワークのコンピュータ一覧の個数を表示して改行する\n" +
                "コンソールへマイネットワークの共有フォルダ一覧の個数を表示して改行する\n", 3);

            Assert.Equal(new[] { "0", "0", "0" }, lines);
        }

        /// <summary>The same lists in compiled programs, which reach the mpr stand-in beside them (were DllNotFoundException: Mpr.dll, its name's case);
        /// a window script.exe carries WinControl without brirevo.Control (its script was left unparsed behind an error box).</summary>
        [Theory]
        [InlineData(".exe", "")]
        [InlineData("_full.exe", "")]
        [InlineData(".exe", "window")]
        public void Compiled_ListsTheNetworkNeighbourhood(string made, string kind)
        {
            string script = Compiler.CompilerTests.Compile("neighbourhood", "コンソールへマイネットワークのドメイン一覧の個数を表示して改行する\n", out _, kind);

            Assert.StartsWith("0\n", LauncherProcess.RunFile(script, program: System.IO.Path.ChangeExtension(script, null) + made));
        }
    }
}
