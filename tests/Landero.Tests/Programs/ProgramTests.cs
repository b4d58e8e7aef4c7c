using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
        public void Stopwatch_CountsAndStopsOnItsButton()
        {
            int stopped = 0, later = 0;
            // 初期化する sets the window's text to カウントタイマー; the label (an X window named by its text) shows the count.
            Assert.NotNull(ProgramWindow.Shows("ストップウォッチ.exe", "", "カウントタイマー", out string output, whileShown: windows =>
            {
                Match button = Regex.Match(windows, "\"開始/停止ボタン\": \\(\\)\\s+(\\d+)x(\\d+)\\S*\\s+\\+(\\d+)\\+(\\d+)");
                string click = "mousemove " + (int.Parse(button.Groups[3].Value) + int.Parse(button.Groups[1].Value) / 2) + " "
                    + (int.Parse(button.Groups[4].Value) + int.Parse(button.Groups[2].Value) / 2) + " click 1";
                Xdotool(click);
                // Under load the window may not take the first click yet: click once more if the count has not moved in 5 s.
                var started = Stopwatch.StartNew();
                while (Count() == 0 && started.ElapsedMilliseconds < 5000) Thread.Sleep(100);
                if (Count() == 0) Xdotool(click);
                Thread.Sleep(2000);
                Xdotool(click);
                Thread.Sleep(500);
                stopped = Count();
                Thread.Sleep(1500);
                later = Count();
            }));
            // The first click starts the timer (the count goes up), the second stops it (the count stays).
            Assert.True(stopped > 0, output);
            Assert.Equal(stopped, later);
        }

        static void Xdotool(string arguments)
        {
            using (var xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
            {
                xdotool.WaitForExit();
            }
        }

        /// <summary>The stopwatch's count: the label's text, the one window named by a number.</summary>
        static int Count()
        {
            // While the label is redrawn the list may miss it for a moment: look again.
            for (int tries = 1; ; tries++)
            {
                Match label = Regex.Match(ProgramWindow.WindowList(), "0x[0-9a-f]+ \"(\\d+)\":");
                if (label.Success || tries == 20) return int.Parse(label.Groups[1].Value);
                Thread.Sleep(100);
            }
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
