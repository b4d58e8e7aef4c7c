using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Landero.Tests.WinControl
{
    /// <summary>Landero.WinControl's cursor names (「手」 …) are read on first use: loading the plug-in needs no display. Its classes no script reaches are called here too.</summary>
    public class CursorTableTests
    {
        // LanderoCompile loads the plug-ins (the cursor converter is registered with them); neither it nor the console
        // program it makes shows a window, so both run with no X display.
        [Fact]
        public void LanderoCompile_CompilesAndItsConsoleProgramRuns_WithoutADisplay()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var script = Path.Combine(folder, "hello.rdr");
            File.WriteAllText(script, "コンソールへ「こんにちは」を表示して改行する\n", new UTF8Encoding(false));
            var noDisplay = new Dictionary<string, string> { { "DISPLAY", "" } };
            LauncherProcess.RunFile(script, noDisplay, 180, "LanderoCompile.exe");
            Assert.StartsWith("こんにちは\n", LauncherProcess.RunFile(script, noDisplay, program: Path.Combine(folder, "hello.exe")).Replace("\r", ""));
        }

        // 右上左下 is the arrow from the upper right to the lower left (SizeNESW), 左上右下 the other diagonal (SizeNWSE).
        [Fact]
        public void TheDiagonalCursorNamesGiveTheDiagonalTheySay()
        {
            var table = Assembly.LoadFrom(Path.Combine(LauncherProcess.Root, "bin", "Landero.WinControl.dll")).GetType("Landero.WinControl.PCursorTable");
            Assert.Same(Cursors.SizeNESW, table.GetProperty("右上左下").GetValue(null, null));
            Assert.Same(Cursors.SizeNWSE, table.GetProperty("左上右下").GetValue(null, null));
        }

        static Type WinControlType(string name) => Assembly.LoadFrom(Path.Combine(LauncherProcess.Root, "bin", "Landero.WinControl.dll")).GetType("Landero.WinControl." + name);

        // The list view's icon list is reached by no script: its クリア forgets the images it held, so they are added again.
        [Fact]
        public void ListViewIconList_AnImageAddedAgainAfterクリアGetsANewPlace()
        {
            var type = WinControlType("RdrListViewImageList");
            var list = Activator.CreateInstance(type);
            var add = type.GetMethod("GetOrAddImage", BindingFlags.Instance | BindingFlags.NonPublic);
            using (var a = new System.Drawing.Bitmap(2, 2))
            using (var b = new System.Drawing.Bitmap(2, 2))
            {
                add.Invoke(list, new object[] { a });
                type.GetMethod("クリア").Invoke(list, null);
                Assert.Equal(new object[] { 0, 1 }, new[] { add.Invoke(list, new object[] { a }), add.Invoke(list, new object[] { b }) });
            }
        }

        [Fact]
        public void PaddingText_ListsTheSidesInTheOrderTheyAreRead()
        {
            var converter = Activator.CreateInstance(WinControlType("PaddingConverter"));
            Assert.Equal("【1，2，3，4】", converter.GetType().GetMethod("ToString", new[] { typeof(object) }).Invoke(converter, new object[] { new Padding(1, 2, 3, 4) }));
        }
    }
}
