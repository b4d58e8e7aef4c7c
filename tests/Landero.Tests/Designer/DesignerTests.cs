using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Landero.Tests.Designer
{
    /// <summary>The designer example (examples/LanderoDesigner: `mono bin/LanderoDesigner.exe x.rdr`).</summary>
    public class DesignerTests
    {
        // The window's はじめ calls 初期化する, as the designer writes it; the designer runs 初期化する itself, once.
        [Fact]
        public void Example_OpensTheEditorAndTheWindowDesignerOnAScript()
        {
            string windows = null;
            using (var designer = new Designer(
                "メイン画面を表示する\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  はじめ手順\n" +
                "    初期化する\n" +
                "  終わり\n" +
                "  初期化する手順\n" +
                "    ボタン1というボタンを作る\n" +
                "    ボタン1の内容を「押して」とする\n" +
                "    ラベル1というラベルを作る\n" +
                "    ラベル1の内容を「名前」とする\n" +
                "    テキスト1というテキストを作る\n" +
                "    テキスト1の内容を「山田」とする\n" +
                "  終わり\n" +
                "終わり\n"))
            {
                windows = designer.Windows();
            }
            // WindowDesigner tells of a design it could not load in a box of this title.
            Assert.DoesNotContain("\"ウィンドウの設計\"", windows);
            foreach (var shown in new[] { "\"押して\"", "\"名前\"", "\"山田\"" })
            {
                Assert.Contains(shown, windows);
            }
        }

        // Ctrl+S writes the design back into 初期化する. The code names the window by its 種類 (「ボタン1の親をメイン画面に変える」),
        // sets the button's properties one after another on それ, and writes no [非生成] property (位置, 縦 …) beside
        // 位置と大きさ, an array value as an array ({x,y,w,h}): the Launcher shows the button where it was dropped (not where
        // its 位置と大きさ line had set it), at its size, in a window of the designed 設計スケール比率; a text box whose script
        // set no 内容 stays empty (not named by the design surface); a button the script hid is saved hidden, and no
        // ドラッグドロップ the script did not set is written (the designer makes the window drop-enabled).
        [Fact]
        public void Example_SavesTheDesignAfterAControlIsMoved_AndTheScriptRunsInTheLauncher()
        {
            Match dropped = null;
            string script = SavedByExample(
                "コンソールへメイン画面のボタン1の位置を表示して改行する\n" +
                "コンソールへメイン画面のボタン1の大きさを表示して改行する\n" +
                "コンソールへメイン画面の設計スケール比率を表示して改行する\n" +
                "コンソールへ「[」＆メイン画面の氏名欄の内容＆「]」を表示して改行する\n" +
                "メイン画面を閉じる\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  はじめ手順\n" +
                "    初期化する\n" +
                "  終わり\n" +
                "  初期化する手順\n" +
                "    ボタン1というボタンを作る\n" +
                "    ボタン1の内容を「押して」とする\n" +
                "    ボタン1の位置と大きさを{80,50,90,28}とする\n" +
                "    氏名欄というテキストを作る\n" +
                "    ボタン2というボタンを作る\n" +
                "    ボタン2の表示を偽とする\n" +
                "  終わり\n" +
                "終わり\n", (designer, windows) =>
            {
                var button = Position(windows, "押して");
                designer.Xdo("mousemove", (button.X + 20) + " " + (button.Y + 10));
                designer.Xdo("mousedown", "1");
                for (int step = 1; step <= 10; step++) designer.Xdo("mousemove", (button.X + 20 + step * 5) + " " + (button.Y + 10 + step * 5));
                designer.Xdo("mouseup", "1");
                // The button's size and place in the designed window.
                dropped = Regex.Match(designer.Windows(), "\"押して\": \\(.*\\)\\s+(\\d+)x(\\d+)\\+(\\d+)\\+(\\d+)");
            }, out string saved);
            Assert.True(dropped.Success);
            Assert.NotEqual("0,0", dropped.Groups[3].Value + "," + dropped.Groups[4].Value);
            Assert.DoesNotContain("それの位置を", saved);
            Assert.Contains("\tボタン1の親をメイン画面に変える\n", saved);
            Assert.Contains("\t\tそれの表示を「×」に変える\n", saved);
            Assert.DoesNotContain("ドラッグドロップ", saved);
            Assert.StartsWith("{" + dropped.Groups[3] + "," + dropped.Groups[4] + "}\n{" + dropped.Groups[1] + "," + dropped.Groups[2] + "}\n{96,96}\n[]\n",
                LauncherProcess.RunFile(script).Replace("\r", ""));
        }

        // The toolbox beside the designer places its chosen tool where the design is clicked; the part is saved as
        // 「ボタン2というボタンを作る」, named after its type beside ボタン1.
        [Fact]
        public void Example_SavesAButtonAddedFromTheToolbox()
        {
            string script = SavedByExample(
                "コンソールへメイン画面のボタン2の内容を表示して改行する\n" +
                "メイン画面を閉じる\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  はじめ手順\n" +
                "    初期化する\n" +
                "  終わり\n" +
                "  初期化する手順\n" +
                "    ボタン1というボタンを作る\n" +
                "  終わり\n" +
                "終わり\n", (designer, windows) =>
            {
                // ボタン is the toolbox's first tool; the toolbox stands right of the editor (420 wide).
                var main = Position(windows, "Landero - win.rdr");
                designer.Xdo("mousemove", (main.X + 440) + " " + (main.Y + 10), "click", "1");
                var window = Position(windows, "メイン画面");
                designer.Xdo("mousemove", (window.X + 120) + " " + (window.Y + 120), "click", "1");
            }, out string saved);
            Assert.Contains("\tボタン2というボタンを作る\n", saved);
            Assert.StartsWith("ボタン2\n", LauncherProcess.RunFile(script).Replace("\r", ""));
        }

        // The property grid lists a button's properties of ウィンドウ部品 (内容, 位置と大きさ …) beside ボタン's own: 内容
        // changed there is saved.
        [Fact]
        public void Example_SavesAButtonTextChangedInThePropertyGrid()
        {
            string script = SavedByExample(
                "コンソールへメイン画面のボタン1の内容を表示して改行する\n" +
                "メイン画面を閉じる\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  はじめ手順\n" +
                "    初期化する\n" +
                "  終わり\n" +
                "  初期化する手順\n" +
                "    ボタン1というボタンを作る\n" +
                "    ボタン1の内容を「押して」とする\n" +
                "  終わり\n" +
                "終わり\n", (designer, windows) =>
            {
                var button = Position(windows, "押して");
                designer.Xdo("mousemove", (button.X + 20) + " " + (button.Y + 10), "click", "1");
                // The grid (right, 240 wide) shows 内容 near its foot; the first click selects the row, the second edits it.
                var main = Position(windows, "Landero - win.rdr");
                designer.Xdo("mousemove", (main.X + 1148) + " " + (main.Y + 560), "click", "1", "sleep", "1", "click", "1");
                designer.Xdo("key", "ctrl+a", "type", "OK");
                designer.Xdo("key", "Return");
            }, out string saved);
            Assert.Contains("\t\tそれの内容を「OK」に変える\n", saved);
            Assert.StartsWith("OK\n", LauncherProcess.RunFile(script).Replace("\r", ""));
        }

        // A window without 初期化する gets one, and a はじめ that calls it: the window's code runs when the Launcher makes it.
        [Fact]
        public void Example_SavesANewWindowWithAはじめThatCalls初期化する()
        {
            string script = SavedByExample(
                "コンソールへメイン画面の内容を表示して改行する\n" +
                "メイン画面を閉じる\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "終わり\n", (designer, windows) => { }, out string saved);
            Assert.Contains("  はじめ手順\n\t初期化する\n", saved);
            Assert.StartsWith("メイン画面\n", LauncherProcess.RunFile(script).Replace("\r", ""));
        }

        // The designer writes property values as text (「それのフォントサイズを「9」に変える」): a text goes to a float property.
        [Fact]
        public void Launcher_SetsANumberPropertyOfItsOwnTypeFromText()
        {
            string output = LauncherProcess.Run("ボタン1というボタンを作る\nボタン1のフォントサイズを「12」に変える\nコンソールへボタン1のフォントサイズを表示して改行する\n");
            Assert.StartsWith("12\n", output.Replace("\r", ""));
        }

        /// <summary>
        /// Opens the script in the example, does the edit on the designer's window list, saves with Ctrl+S and gives the
        /// script's path; saved gets the script as saved.
        /// </summary>
        static string SavedByExample(string text, Action<Designer, string> edit, out string saved)
        {
            saved = null;
            using (var designer = new Designer(text))
            {
                string windows = designer.Windows();
                edit(designer, windows);
                // Keys reach the example's window once the editor has the focus.
                var main = Position(windows, "Landero - win.rdr");
                designer.Xdo("mousemove", (main.X + 100) + " " + (main.Y + 100), "click", "1");
                designer.Xdo("key", "ctrl+s");
                for (int i = 0; i < 50 && (saved == null || !saved.Contains("自動生成")); i++)
                {
                    Thread.Sleep(200);
                    saved = File.ReadAllText(designer.Script).Replace("\r", "");
                }
                return designer.Script;
            }
        }

        /// <summary>Where the window of that title is on the screen, from the window list (xwininfo -root -tree).</summary>
        static Point Position(string windows, string title)
        {
            var match = Regex.Match(windows, "\"" + Regex.Escape(title) + "\": \\(.*\\)\\s+\\d+x\\d+[+-]\\d+[+-]\\d+\\s+\\+(-?\\d+)\\+(-?\\d+)");
            Assert.True(match.Success, windows);
            return new Point(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value));
        }

        /// <summary>
        /// The example on a script (win.rdr in a folder of its own), on an X server of its own (Xvfb), so that its window
        /// and the mouse moves do not meet the other window tests'.
        /// </summary>
        sealed class Designer : IDisposable
        {
            readonly Process server;
            readonly Process program;
            readonly string display;
            public readonly string Script;

            public Designer(string text)
            {
                var folder = Path.Combine(Path.GetTempPath(), "landero-designer", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                Script = Path.Combine(folder, "win.rdr");
                File.WriteAllText(Script, text, new UTF8Encoding(false));
                server = WinControl.Desktop.StartServer("1280x1024x24", out display);
                var info = new ProcessStartInfo("mono", "\"" + Path.Combine(LauncherProcess.Root, "bin", "LanderoDesigner.exe") + "\" \"" + Script + "\"") { UseShellExecute = false };
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
                info.EnvironmentVariables["DISPLAY"] = display;
                string fonts = Path.Combine(LauncherProcess.Root, ".ci", "fonts.conf");
                if (File.Exists(fonts)) info.EnvironmentVariables["FONTCONFIG_FILE"] = fonts;
                program = Process.Start(info);
            }

            /// <summary>The display's window list (xwininfo -root -tree) 3 s after the example's window showed up (60 s at most).</summary>
            public string Windows()
            {
                for (int i = 0; i < 60 && !program.HasExited; i++)
                {
                    Thread.Sleep(1000);
                    if (Run("xwininfo", "-root -tree").Contains("\"Landero - win.rdr\""))
                    {
                        Thread.Sleep(3000);
                        return Run("xwininfo", "-root -tree");
                    }
                }
                throw new TimeoutException("the designer showed no window");
            }

            public void Xdo(params string[] arguments)
            {
                Run("xdotool", string.Join(" ", arguments));
                Thread.Sleep(100);
            }

            string Run(string tool, string arguments)
            {
                var info = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
                info.EnvironmentVariables["DISPLAY"] = display;
                using (var process = Process.Start(info))
                {
                    string text = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return text;
                }
            }

            public void Dispose()
            {
                if (!program.HasExited) program.Kill();
                program.WaitForExit();
                if (!server.HasExited) server.Kill();
                program.Dispose();
                server.Dispose();
            }
        }
    }
}
