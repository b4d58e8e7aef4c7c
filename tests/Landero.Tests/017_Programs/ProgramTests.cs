using Xunit;

namespace Landero.Tests.Programs
{
    /// <summary>The compiled programs started as their Main does: `mono bin/x.exe`.</summary>
    public class ProgramTests
    {
        [Fact]
        public void Clock_OpensItsWindow()
        {
            Assert.NotNull(ProgramWindow.Shows("アナログ時計.exe", "", "ウィンドウ", out string output));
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
