/*
 * Each test starts a Desktop with a script, drives the windows it shows with Click and with Xdo
 * key and type commands, and compares what the script wrote to the console. The order is the same
 * in each test: WaitForWindow before any input, then the input, then Finish for the final output,
 * or WaitForOutput and Output while the script is still running. Lines trims the output, drops
 * carriage returns and splits it into lines for the tests that check several of them. Being in the
 * Desktop collection, these tests do not run in parallel with the others in that collection.
 */
using System.IO;
using System.Linq;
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
            // The text is copied and read back in the same script, and no window is made.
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
                // The file is written into the Desktop's folder before the dialog is used, so the
                // path typed in names a real file.
                string file = Path.Combine(desktop.Folder, "pick.txt");
                File.WriteAllText(file, "x");
                desktop.WaitForWindow();
                // As a person would, the file name box (right of its label) is clicked first; so in the save dialog.
                desktop.Click("File name:", 100, 10);
                // The whole path: Mono's dialog opens in the folder it was last used in.
                desktop.Xdo("type", file);
                desktop.Xdo("key", "Return");

                // The first line is the dialog's result, ○ for a chosen file, and the second is
                // the file name the dialog reports.
                Assert.Equal(new[] { "○", file }, Lines(desktop.Finish()));
            }
        }

        [Fact]
        public void SaveDialog_CancelReturnsFalse()
        {
            using (var desktop = new Desktop("結果は、保存画面を表示したもの\nコンソールへ結果を表示する\n"))
            {
                desktop.WaitForWindow();
                desktop.Click("File name:", 100, 10);
                // Escape is sent once the name box has the focus and cancels the save dialog, so
                // the result prints as ×.
                desktop.Xdo("key", "Escape");

                Assert.Equal("×", desktop.Finish().Trim());
            }
        }

        [Theory]
        [InlineData("Return", "名前=abc")]
        [InlineData("Escape", "名前=")]
        public void InputDialog_ReturnsTheTypedTextOrNothingOnCancel(string key, string expected)
        {
            // Return accepts the typed abc, giving 名前=abc. Escape leaves 名前 empty, so only 名前= is
            // printed.
            using (var desktop = new Desktop("名前は、入力画面で「名前は？」を入力したもの\nコンソールへ「名前=」を表示する\nコンソールへ名前を表示する\n"))
            {
                desktop.WaitForWindow();
                desktop.Xdo("type", "abc");
                desktop.Xdo("key", key);

                Assert.Equal(expected, desktop.Finish().Trim());
            }
        }

        [Theory]
        [InlineData("Return", "前後")]
        [InlineData("Escape", "前")]
        public void ErrorBox_OkGoesOnPastTheFailedStatementAndCancelEndsTheProgram(string key, string expected)
        {
            // 1÷0 brings up the error box. Return goes on past the failed statement and prints 後;
            // Escape ends the program before it, leaving only 前.
            using (var desktop = new Desktop("コンソールへ「前」を表示する\n数は、1÷0\nコンソールへ「後」を表示する\n"))
            {
                desktop.WaitForWindow();
                desktop.Xdo("key", key);

                Assert.Equal(expected, desktop.Finish().Trim());
            }
        }

        [Fact]
        public void ErrorBox_CancelOnAnErrorInAClickProcedureEndsTheProgramWithItsWindowOpen()
        {
            using (var desktop = new Desktop(
                "ウィンドウを窓として作る\n" +
                "ボタンをボタン1として作る\n" +
                "ボタン1の内容を「押して」とする\n" +
                "窓へボタン1を貼る\n" +
                "窓を表示する\n" +
                "\n" +
                "ボタン1がクリックされた時の手順\n" +
                "  コンソールへ「押した」を表示して改行する\n" +
                "  数は、1÷0\n" +
                "終わり\n"))
            {
                desktop.WaitForWindow();
                desktop.Click("押して");
                // (xdotool's --name finds no Japanese title: the box is looked for among the shown windows.)
                for (int i = 0; i < 40 && !desktop.Windows().Any(w => w.StartsWith("ラプロ ")); i++) System.Threading.Thread.Sleep(500);
                // Escape is sent whether or not the box turned up within the 40 tries of 500 ms,
                // about 20 seconds.
                desktop.Xdo("key", "Escape");

                // Only 押した is printed: the program ends at Escape even though 窓 is still open.
                Assert.Equal("押した", desktop.Finish().Trim());
            }
        }

        [Fact]
        public void Window_OpensWithTheTextsAndSizesTheScriptSets()
        {
            using (var desktop = new Desktop(
                "ウィンドウを窓として作る\n" +
                "窓の内容を「テスト画面」とする\n" +
                "ボタンをボタン1として作る\n" +
                "ボタン1の内容を「押して」とする\n" +
                "ボタン1の位置と大きさを{10,10,120,30}とする\n" +
                "窓へボタン1を貼る\n" +
                "チェックボックスをチェック1として作る\n" +
                "チェック1の内容を「確認する」とする\n" +
                "チェック1の位置と大きさを{10,50,160,24}とする\n" +
                "窓へチェック1を貼る\n" +
                "コンソールへボタン1の横を表示して改行する\n" +
                "窓を表示する\n" +
                "待機する\n"))
            {
                desktop.WaitForWindow();

                // Output is read while the script still waits in 待機する; ボタン1の横 is the 10 set with
                // its position.
                Assert.Equal("10", desktop.Output.Trim());
                // Each shown window is listed as its text and size, so the button and the check
                // box show as entries with the sizes the script set.
                Assert.Subset(new System.Collections.Generic.HashSet<string>(desktop.Windows()),
                    new System.Collections.Generic.HashSet<string> { "押して 120x30", "確認する 160x24" });
                Assert.Contains(desktop.Windows(), w => w.StartsWith("テスト画面 "));
            }
        }

        [Fact]
        public void Window_AClickAKeyAndASelectionRunTheScriptsEventProcedures()
        {
            using (var desktop = new Desktop(
                "ウィンドウを窓として作る\n" +
                "ボタンをボタン1として作る\n" +
                "ボタン1の内容を「押して」とする\n" +
                "ボタン1の位置と大きさを{10,10,120,30}とする\n" +
                "窓へボタン1を貼る\n" +
                "チェックボックスをチェック1として作る\n" +
                "チェック1の内容を「確認する」とする\n" +
                "チェック1の位置と大きさを{10,50,160,24}とする\n" +
                "窓へチェック1を貼る\n" +
                "選択リストをリスト1として作る\n" +
                "リスト1の位置と大きさを{10,90,160,24}とする\n" +
                "リスト1へ「一つ目」を加える\n" +
                "リスト1へ「二つ目」を加える\n" +
                "窓へリスト1を貼る\n" +
                "窓を表示する\n" +
                "待機する\n" +
                "\n" +
                "ボタン1がクリックされた時の手順\n" +
                "  コンソールへ「クリック」を表示して改行する\n" +
                "終わり\n" +
                "ボタン1がキーが押された時の手順\n" +
                "  コンソールへ「キー」を表示して改行する\n" +
                "終わり\n" +
                "チェック1がチェックされた時の手順\n" +
                "  コンソールへ「チェック」を表示して改行する\n" +
                "終わり\n" +
                "リスト1が変更された時の手順\n" +
                "  コンソールへ「変更」を表示して改行する\n" +
                "終わり\n"))
            {
                desktop.WaitForWindow();
                desktop.Click("押して");
                // Each WaitForOutput holds back the next input until the previous event has
                // printed, so the focus is where the next key expects it.
                desktop.WaitForOutput("クリック");
                // The button has the focus now: it gets the key a; Tab moves the focus to the check box, space checks it.
                desktop.Xdo("key", "a");
                desktop.WaitForOutput("キー");
                desktop.Xdo("key", "Tab");
                desktop.Xdo("key", "space");
                desktop.WaitForOutput("チェック");
                desktop.Xdo("key", "Tab");
                desktop.Xdo("key", "Down");
                desktop.WaitForOutput("変更");

                // (Mono's list already says 変更 when its first item is added, before the window shows; Tab may reach the button as a key too.)
                Assert.Equal(new[] { "クリック", "キー", "チェック", "変更" }, Lines(desktop.Output).SkipWhile(l => l != "クリック").Distinct());
            }
        }

        [Fact]
        public void Window_ClosedByTheScriptsProcedureEndsTheProgram()
        {
            using (var desktop = new Desktop(
                "ウィンドウを窓として作る\n" +
                "ボタンをボタン1として作る\n" +
                "ボタン1の内容を「閉じる」とする\n" +
                "窓へボタン1を貼る\n" +
                "窓を表示する\n" +
                "\n" +
                "ボタン1がクリックされた時の手順\n" +
                "  コンソールへ「閉じます」を表示して改行する\n" +
                "  ボタン1の親を閉じる\n" +
                "終わり\n"))
            {
                // The program keeps running while its window is open (no 待機 needed) and ends once the last window is closed.
                desktop.WaitForWindow();
                desktop.Click("閉じる");

                // Only 閉じます is printed: the click ran once and closed the parent window.
                Assert.Equal("閉じます", desktop.Finish().Trim());
            }
        }

        [Fact]
        public void WindowType_AScriptTypeInheritingWindowShowsItsButtonAndRunsItsClickProcedure()
        {
            using (var desktop = new Desktop(
                "メイン画面を画面として作る\n" +
                "画面:初期化する\n" +
                "画面を表示する\n" +
                "\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  初期化する手順\n" +
                "    ボタン1というボタンを作る\n" +
                "    ボタン1の内容を「押して」とする\n" +
                "    ボタン1の位置と大きさを{10,10,120,30}とする\n" +
                "    自分へボタン1を貼る\n" +
                "  終わり\n" +
                "  ボタン1がクリックされた時の手順\n" +
                "    コンソールへ「押された」を表示して改行する\n" +
                "    自分を閉じる\n" +
                "  終わり\n" +
                "終わり\n"))
            {
                desktop.WaitForWindow();
                // The button made in 初期化する is shown at 120 by 30.
                Assert.Contains("押して 120x30", desktop.Windows());
                desktop.Click("押して");

                Assert.Equal("押された", desktop.Finish().Trim());
            }
        }

        [Fact]
        public void WindowType_MakesButtonsRunsProceduresAndSetsPropertiesOnItsInheritedWindow()
        {
            // Neither 内で失敗 nor 外で失敗 may appear, so neither catch block runs. The lines come in
            // script order because 初期化する runs before the outer block.
            using (var desktop = new Desktop(
                "メイン画面を画面として作る\n" +
                "画面:初期化する\n" +
                "例外監視\n" +
                "  画面へボタン2というボタンを作る\n" +
                "  コンソールへ画面の子部品一覧の個数を表示して改行する\n" +
                "  コンソールへ画面の内容を表示して改行する\n" +
                "発生した場合\n" +
                "  コンソールへ「外で失敗」を表示して改行する\n" +
                "監視終わり\n" +
                "画面を閉じる\n" +
                "\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  初期化する手順\n" +
                "    例外監視\n" +
                "      自分の内容を「題」とする\n" +
                "      ボタン1というボタンを作る\n" +
                "      コンソールへボタン1のParentのControlsのCountを表示して改行する\n" +
                "      最小化する\n" +
                "      コンソールへ「最小化」を表示して改行する\n" +
                "    発生した場合\n" +
                "      コンソールへ「内で失敗」を表示して改行する\n" +
                "    監視終わり\n" +
                "  終わり\n" +
                "終わり\n"))
            {
                // ボタン1 is made through ウィンドウ.作る on the 種類's own window, ボタン2 beside it; 子部品一覧 and 内容
                // belong to ウィンドウ: they are read and written on the 種類's window.
                Assert.Equal(new[] { "1", "最小化", "2", "題" }, Lines(desktop.Finish()));
            }
        }

        [Fact]
        public void Menu_PickingAnItemAddedByTheScriptRunsItsClickProcedure()
        {
            using (var desktop = new Desktop(
                "ウィンドウを窓として作る\n" +
                "窓の内容を「メニュー画面」とする\n" +
                "メニューをメニュー1として作る\n" +
                "窓へメニュー1を貼る\n" +
                "メニュー1へファイルという項目を追加する\n" +
                "窓を表示する\n" +
                "待機する\n" +
                "\n" +
                "ファイルがクリックされた時の手順\n" +
                "  コンソールへ「選ばれた」を表示して改行する\n" +
                "終わり\n"))
            {
                desktop.WaitForWindow();
                // The menu bar is the top of the window; its one item (text 項目) begins a few points in.
                desktop.Click("メニュー画面", 30, 12);

                // The test ends only once the item's click procedure has printed 選ばれた.
                desktop.WaitForOutput("選ばれた");
            }
        }

        /// <summary>
        /// Trimming before the split drops the leading and trailing line breaks, so output ending
        /// in a line break gives no empty last entry.
        /// </summary>
        static string[] Lines(string output) => output.Trim().Replace("\r", "").Split('\n');
    }
}
