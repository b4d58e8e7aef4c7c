using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Landero.Tests.GamePad
{
    /// <summary>
    /// ゲームデバイス and ゲームパッド of Landero.GamePad, run from scripts by the Launcher over the winmm stand-in,
    /// whose joysticks are the lines of the file LANDERO_WINMM_JOYSTICKS ("x y z r u v buttons pov name").
    /// </summary>
    public class GamePadTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public GamePadTests()
        {
            Directory.CreateDirectory(folder);
        }

        string Run(string script, string joysticks)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            return LauncherProcess.RunFile(path, new Dictionary<string, string> { ["LANDERO_WINMM_JOYSTICKS"] = joysticks });
        }

        [Fact]
        public void Pads_AreListedWithTheirAxesAndButtons()
        {
            string joysticks = Path.Combine(folder, "joysticks.txt");
            File.WriteAllText(joysticks, "65535 0 32768 100 200 300 5 9000 Landero Pad\n");

            string output = Run("コンソールへゲームデバイスの個数を表示して改行する\nパッドは、ゲームデバイスから0を取得\n" +
                "コンソールへパッドの名前を表示して改行する\nコンソールへパッドのX軸を表示して改行する\nコンソールへパッドのY軸を表示して改行する\n" +
                "コンソールへパッドのボタン一覧を表示して改行する\nコンソールへパッドのハットスイッチ角度を表示して改行する\n", joysticks);

            string[] lines = output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("1", lines[0]);
            Assert.Equal("Landero Pad", lines[1]);
            Assert.Equal("100", lines[2]);
            Assert.Equal("0", lines[3]);
            Assert.Contains("○,×,○,×", lines[4]);
            Assert.Equal("90", lines[5]);
        }

        /// <summary>The 32nd button held shows in ボタン一覧 (its bit, the sign bit, read as not held).</summary>
        [Fact]
        public void Pads_LastButtonIsListedWhenHeld()
        {
            string joysticks = Path.Combine(folder, "joysticks.txt");
            File.WriteAllText(joysticks, "0 0 0 0 0 0 2147483648 -1 Pad\n");

            string output = Run("パッドは、ゲームデバイスから0を取得\nコンソールへパッドのボタン一覧を表示して改行する\n", joysticks);

            Assert.Contains("×,○}", output);
        }

        [Fact]
        public void NoPad_NoneIsCountedAndTakingOneFails()
        {
            string output = Run("コンソールへゲームデバイスの個数を表示して改行する\n例外監視\n  パッドは、ゲームデバイスから0を取得\n" +
                "  コンソールへ「取れた」を表示して改行する\n発生した場合\n  コンソールへ「失敗」を表示して改行する\n監視終わり\n",
                Path.Combine(folder, "none.txt"));

            Assert.StartsWith("0", output);
            Assert.Contains("失敗", output);
            Assert.DoesNotContain("取れた", output);
        }
    }
}
