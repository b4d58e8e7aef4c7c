using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Landero.Tests.Programs
{
    /// <summary>The compiled programs started as their Main does: `mono bin/x.exe`.</summary>
    public class ProgramTests
    {
        [Fact]
        public void Clock_OpensItsWindowAndItsHandsMove()
        {
            byte[] first = null, second = null;
            // 初期化する sets the window's text to シンプルアナログ時計.
            Assert.NotNull(ProgramWindow.Shows("アナログ時計.exe", "", "シンプルアナログ時計", out string output, whileShown: windows =>
            {
                string id = windows.Split('\n').First(line => line.Contains("\"シンプルアナログ時計\"")).Trim().Split(' ')[0];
                first = Grab(id);
                Thread.Sleep(2000);
                second = Grab(id);
            }));
            // The timer sets the hands from the clock every second: 2 s later the second hand stands elsewhere.
            Assert.NotEqual(first, second);
        }

        /// <summary>The window's pixels (xwd, package x11-apps).</summary>
        static byte[] Grab(string windowId)
        {
            using (var xwd = Process.Start(new ProcessStartInfo("xwd", "-silent -id " + windowId) { UseShellExecute = false, RedirectStandardOutput = true }))
            using (var pixels = new MemoryStream())
            {
                xwd.StandardOutput.BaseStream.CopyTo(pixels);
                xwd.WaitForExit();
                return pixels.ToArray();
            }
        }

        [Fact]
        public void Stopwatch_OpensItsWindow()
        {
            // 初期化する sets the window's text to カウントタイマー.
            Assert.NotNull(ProgramWindow.Shows("ストップウォッチ.exe", "", "カウントタイマー", out string output));
        }

        [Theory]
        [InlineData("gain.exe")]
        [InlineData("MakePlayList.exe")]
        [InlineData("スクショマスター.exe")]
        [InlineData("CSV2TEXT_FREE.exe")]
        [InlineData("youtube-save.exe")]
        public void InterpreterProgram_WithoutItsScript_EndsQuietly(string program)
        {
            // Their .rdrx is not in the repo: LanderoFile.Load finds none and RunCode returns
            // (before, a bundled assembly missing from the resource set stopped the start with an exception).
            Assert.DoesNotContain("Exception", LauncherProcess.RunFile(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "none.rdr"), program: program));
        }
    }
}
