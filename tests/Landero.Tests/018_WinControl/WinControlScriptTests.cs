using System.IO;
using Xunit;

namespace Landero.Tests.WinControl
{
    /// <summary>Windows, dialogs and the clipboard of Landero.WinControl, run from scripts by the Launcher.</summary>
    [Collection("Desktop")]
    public class WinControlScriptTests
    {
        [Fact]
        public void Clipboard_GivesBackTheCopiedText()
        {
            using (var desktop = new Desktop("クリップボードへ「あいう」をコピーする\nコンソールへクリップボードの内容を表示する\n"))
            {
                Assert.Equal("あいう", desktop.Finish().Trim());
            }
        }

        [Fact]
        public void OpenDialog_ReturnsTheChosenFile()
        {
            using (var desktop = new Desktop("結果は、開く画面を表示したもの\nコンソールへ結果を表示して改行する\nコンソールへ開く画面のファイル名を表示する\n"))
            {
                string file = Path.Combine(desktop.Folder, "pick.txt");
                File.WriteAllText(file, "x");
                desktop.WaitForWindow();
                // The whole path: Mono's dialog opens in the folder it was last used in.
                desktop.Xdo("type", file);
                desktop.Xdo("key", "Return");

                Assert.Equal(new[] { "○", file }, Lines(desktop.Finish()));
            }
        }

        [Fact]
        public void SaveDialog_CancelReturnsFalse()
        {
            using (var desktop = new Desktop("結果は、保存画面を表示したもの\nコンソールへ結果を表示する\n"))
            {
                desktop.WaitForWindow();
                desktop.Xdo("key", "Escape");

                Assert.Equal("×", desktop.Finish().Trim());
            }
        }

        [Theory]
        [InlineData("Return", "名前=abc")]
        [InlineData("Escape", "名前=")]
        public void InputDialog_ReturnsTheTypedTextOrNothingOnCancel(string key, string expected)
        {
            using (var desktop = new Desktop("名前は、入力画面で「名前は？」を入力したもの\nコンソールへ「名前=」を表示する\nコンソールへ名前を表示する\n"))
            {
                desktop.WaitForWindow();
                desktop.Xdo("type", "abc");
                desktop.Xdo("key", key);

                Assert.Equal(expected, desktop.Finish().Trim());
            }
        }

        [Fact(Skip = "waits on the Launcher's strings 8/9: they name Produire.* types with PublicKeyToken=cdfd51753ea89a11, so no message notifier is made (requests-lead, core-lib)")]
        public void ErrorBox_ShowsARunTimeErrorAndOkEndsTheProgram()
        {
            using (var desktop = new Desktop("コンソールへ「前」を表示する\n数は、1÷0\nコンソールへ「後」を表示する\n"))
            {
                desktop.WaitForWindow();
                desktop.Xdo("key", "Return");

                Assert.Equal("前", desktop.Finish().Trim());
            }
        }

        [Fact(Skip = "waits on Core: 種類 with 「ウィンドウを継承する」 does not parse; controls' common members and events (ウィンドウ部品) are not built (requests-core-parse, requests-core-lib)")]
        public void Window_ShowsItsControlsRunsTheirEventsAndClosingItEndsTheProgram()
        {
            using (var desktop = new Desktop(
                "メイン画面を表示する\n" +
                "\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  初期化する手順\n" +
                "    ボタン1というボタンを作る\n" +
                "    テキスト1というテキストを作る\n" +
                "    内容は「テスト画面」\n" +
                "    ボタン1の位置と大きさは{10,10,120,30}\n" +
                "    ボタン1の内容は「押して」\n" +
                "    テキスト1の位置と大きさは{10,50,120,24}\n" +
                "  終わり\n" +
                "  ボタン1がクリックされた時の手順\n" +
                "    コンソールへテキスト1の内容を表示して改行する\n" +
                "    閉じる\n" +
                "  終わり\n" +
                "終わり\n"))
            {
                desktop.WaitForWindow();
                desktop.Xdo("search", "--name", "テスト画面");
                desktop.Xdo("type", "xyz");
                desktop.Xdo("key", "Tab");
                desktop.Xdo("key", "space");

                Assert.Equal("xyz", desktop.Finish().Trim());
            }
        }

        static string[] Lines(string output) => output.Trim().Replace("\r", "").Split('\n');
    }
}
