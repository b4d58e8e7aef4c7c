using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Landero.Tests.SystemInfo
{
    /// <summary>
    /// メモリ, ウィンドウズ and the desktop classes of Landero.SystemInfo, run from scripts by the Launcher;
    /// the kernel32 stand-in answers from /proc, the user32 one records what it is asked in LANDERO_USER32_LOG.
    /// </summary>
    public class SystemInfoTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public SystemInfoTests()
        {
            Directory.CreateDirectory(folder);
        }

        string Run(string script, IDictionary<string, string> environment = null)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            return LauncherProcess.RunFile(path, environment, 30);
        }

        [Fact]
        public void Memory_IsTheMachines()
        {
            string output = Run("コンソールへメモリの総物理領域を表示して改行する\n");

            string total = File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:"));
            long kilobytes = long.Parse(total.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]);
            Assert.StartsWith((kilobytes * 1024).ToString(), output);
        }

        /// <summary>The same in compiled programs, whose Landero.SystemInfo has no dllmap config (was EntryPointNotFoundException: Mono's own kernel32.dll map).</summary>
        [Theory]
        [InlineData(".exe")]
        [InlineData("_full.exe")]
        public void Compiled_MemoryIsTheMachines(string made)
        {
            string script = Compiler.CompilerTests.Compile("memory", "コンソールへメモリの総物理領域を表示して改行する\n", out _, "console");

            string output = LauncherProcess.RunFile(script, null, 30, Path.ChangeExtension(script, null) + made);

            string total = File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:"));
            Assert.StartsWith((long.Parse(total.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024).ToString(), output);
        }

        [Fact]
        public void Windows_UserAndComputerNamesAreTheMachines()
        {
            string output = Run("コンソールへウィンドウズのユーザ名を表示して改行する\nコンソールへウィンドウズのコンピュータ名を表示して改行する\n");

            Assert.Contains(Environment.UserName + "\n" + Environment.MachineName + "\n", output);
        }

        [Fact]
        public void Restart_IsAskedOfTheSystemNotDone()
        {
            string log = Path.Combine(folder, "user32.log");

            string output = Run("ウィンドウズを再起動する\nウィンドウズをログオフする\nコンソールへ「済」を表示して改行する\n",
                new Dictionary<string, string> { ["LANDERO_USER32_LOG"] = log });

            Assert.Contains("済", output);
            string[] calls = File.ReadAllLines(log);
            // EWX_REBOOT, then EWX_LOGOFF.
            Assert.EndsWith("ExitWindowsEx 0002 0", calls[0]);
            Assert.EndsWith("ExitWindowsEx 0000 0", calls[1]);
        }

        /// <summary>The same asked from compiled programs, with no dllmap config (was #901 ExitWindowsEx: "User32" looked for as libUser32.so).</summary>
        [Theory]
        [InlineData(".exe")]
        [InlineData("_full.exe")]
        public void Compiled_RestartIsAskedOfTheSystem(string made)
        {
            string log = Path.Combine(folder, "user32.log");
            string script = Compiler.CompilerTests.Compile("restart", "ウィンドウズを再起動する\n", out _, "console 開発者");

            LauncherProcess.RunFile(script, new Dictionary<string, string> { ["LANDERO_USER32_LOG"] = log }, 30, Path.ChangeExtension(script, null) + made);

            Assert.EndsWith("ExitWindowsEx 0002 0", File.ReadAllLines(log)[0]);
        }

        /// <summary>Without the developer's phrase a compiled program is refused 再起動 ([要求動作]): x_full.exe restarted.</summary>
        [Theory]
        [InlineData(".exe")]
        [InlineData("_full.exe")]
        public void Compiled_RestartIsRefusedWithoutThePhrase(string made)
        {
            string log = Path.Combine(folder, "user32.log");
            string script = Compiler.CompilerTests.Compile("refused", "例外監視\n  ウィンドウズを再起動する\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", out _, "console");

            string output = LauncherProcess.RunFile(script, new Dictionary<string, string> { ["LANDERO_USER32_LOG"] = log }, 30, Path.ChangeExtension(script, null) + made);

            Assert.StartsWith("901", output);
            Assert.False(File.Exists(log));
        }

        [Fact]
        public void Wallpaper_PathIsStoredAndTheSystemAsked()
        {
            string log = Path.Combine(folder, "user32.log");
            string home = Path.Combine(folder, "home");
            string picture = Path.Combine(folder, "壁紙.bmp");
            // Mono keeps the current user's registry under $HOME, a key a folder of lower-case name;
            // the code opens the desktop key and does not make it.
            string key = Path.Combine(home, ".mono", "registry", "CurrentUser", "control panel", "desktop");
            Directory.CreateDirectory(key);

            string output = Run("壁紙は、個人用設定操作のデスクトップの壁紙\n壁紙の画像は、「" + picture + "」\nコンソールへ「済」を表示して改行する\n",
                new Dictionary<string, string> { ["LANDERO_USER32_LOG"] = log, ["HOME"] = home });

            Assert.Contains("済", output);
            Assert.Contains(picture, File.ReadAllText(Path.Combine(key, "values.xml")));
            // SPI_SETDESKWALLPAPER (0x14) with the stored path.
            Assert.Contains("SystemParametersInfo 0014 0 " + picture, File.ReadAllText(log));
        }
    }
}
