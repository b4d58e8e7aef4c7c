using System;
using System.IO;
using Xunit;

namespace Landero.Tests.WinControl
{
    /// <summary>Procedures and names of window parts a script makes, run by the Launcher.</summary>
    public class PartVerbTests
    {
        static string Run(params string[] lines) => LauncherProcess.Run(string.Join("\n", lines) + "\n", timeoutSeconds: 30).Replace("\r", "");

        [Fact]
        public void ThePartsOwnTypesProcedureIsCalled_ShowHideAndSave()
        {
            // 隠す/表示する of ウィンドウ部品 (ボタン's base), not カメ's or ウィンドウ's; 書式付きテキスト's 保存, not テキストベース's.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            Assert.StartsWith("×\n○\n", Run(
                "ウィンドウを窓として作る",
                "ボタンをボタン1として作る",
                "窓へボタン1を貼る",
                "窓を表示する",
                "ボタン1を隠す",
                "コンソールへボタン1の表示を表示して改行する",
                "ボタン1を表示する",
                "コンソールへボタン1の表示を表示して改行する",
                "書式付きテキストを書式1として作る",
                "書式1の内容を「あいう」とする",
                "書式1を「" + file + "」へ保存する",
                "窓を閉じる"));
            Assert.Equal("あいう", File.ReadAllText(file));
            File.Delete(file);
        }

        [Fact]
        public void APartIsDisabledAndEnabledByItsProcedures()
        {
            // 無効にする/有効にする of ウィンドウ部品 were internal, so no script reached them (#115, and a syntax error).
            Assert.StartsWith("×\n○\n", Run(
                "ウィンドウを窓として作る",
                "ボタンをボタン1として作る",
                "窓へボタン1を貼る",
                "ボタン1を無効にする",
                "コンソールへボタン1の有効を表示して改行する",
                "ボタン1を有効にする",
                "コンソールへボタン1の有効を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void APartMadeWithANameHasThatNameAndIsFoundByItInItsWindow()
        {
            // 窓のボタン1 was #130: the window's own lookup by name (IObjectCollection.TryGeyValue) was never asked.
            Assert.StartsWith("ボタン1\n押す\n", Run(
                "ウィンドウを窓として作る",
                "ボタンをボタン1として作る",
                "ボタン1の内容を「押す」とする",
                "窓へボタン1を貼る",
                "コンソールへボタン1の名前を表示して改行する",
                "コンソールへ窓のボタン1の内容を表示して改行する",
                "窓を閉じる"));
        }
    }

    /// <summary>基本ダイアログ's shared dialogs, shown on an X server of the test's own.</summary>
    [Collection("Desktop")]
    public class PartDialogTests
    {
        [Fact]
        public void ColourDialogShowsAndEscapeGivesNoColour()
        {
            using (var desktop = new Desktop("結果は、色を選択したもの\nコンソールへ結果を表示して改行する\n"))
            {
                desktop.WaitForWindow();
                Assert.Contains(desktop.Windows(), w => w.StartsWith("Base Colors:"));
                desktop.Xdo("key", "Escape");
                Assert.Equal("#00000000\n", desktop.Finish().Replace("\r", ""));
            }
        }
    }
}
