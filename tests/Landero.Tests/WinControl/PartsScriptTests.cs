/*
 * Each test joins its script lines with line breaks, runs them through LauncherProcess.Run with a
 * 30-second limit and checks only the start of the console output, so anything written after the
 * expected lines does not fail it. The scripts make window parts, set them through properties and
 * procedures, and print what reads back. A wrong count base (from one or from zero), an event
 * procedure that never runs or a property that does not round-trip then shows as a mismatch. Two
 * tests run on a Desktop instead, save a screenshot into its folder and look for red with HasRed;
 * one of them writes its own red icon file first.
 */
using Xunit;

namespace Landero.Tests.WinControl
{
    /// <summary>The values and events of window parts a script makes, run by the Launcher (the test run's X server shows the window).</summary>
    public class PartsScriptTests
    {
        /// <summary>
        /// The trailing line break ends the last script line. Removing carriage returns lets every
        /// expected string use bare \n whatever line ending the output has.
        /// </summary>
        static string Run(params string[] lines) => LauncherProcess.Run(string.Join("\n", lines) + "\n", timeoutSeconds: 30).Replace("\r", "");

        [Fact]
        public void Slider_SettingItsValueRunsItsChangedProcedure()
        {
            // The changed procedure is written after 窓を閉じる, yet 変化:3 must be printed when the
            // value becomes 3, so the procedure has to be in place before the script's statements
            // run.
            Assert.StartsWith("変化:3\n", Run(
                "ウィンドウを窓として作る",
                "スライダをスライダ1として作る",
                "窓へスライダ1を貼る",
                "スライダ1の値を3とする",
                "窓を閉じる",
                "スライダ1が変化した時の手順",
                "  コンソールへ「変化:」&スライダ1の値を表示して改行する",
                "終わり"));
        }

        [Fact]
        public void TextBox_AnEventProcedureNamedWithのRuns()
        {
            // 「欄の内容が変化した時」 names 欄's event 内容が変化した as 「欄が内容が変化した時」 does (script_full.exe ran it, the Launcher bound nothing).
            Assert.StartsWith("変化:170\n", Run(
                "ウィンドウを窓として作る",
                "テキストを欄として作る",
                "窓へ欄を貼る",
                "欄の内容を「170」とする",
                "窓を閉じる",
                "欄の内容が変化した時の手順",
                "  コンソールへ「変化:」&欄の内容を表示して改行する",
                "終わり"));
        }

        [Fact]
        public void UpDownList_GoesForwardToTheNextItemAndBackAndRunsItsChangedProcedure()
        {
            // Setting 番号 to 1 shows 二, the second item, so here 番号 counts from zero. Each change
            // of 番号, 進む and 戻る prints 変更 before the content line, giving the pairs 二, 三, 二;
            // setting the list itself adds no 変更 ahead of them.
            Assert.StartsWith("変更\n二\n変更\n三\n変更\n二\n", Run(
                "ウィンドウを窓として作る",
                "アップダウンリストをアップ1として作る",
                "窓へアップ1を貼る",
                "アップ1の一覧を{「一」,「二」,「三」}とする",
                "アップ1の番号を1とする",
                "コンソールへアップ1の内容を表示して改行する",
                "アップ1を進む",
                "コンソールへアップ1の内容を表示して改行する",
                "アップ1を戻る",
                "コンソールへアップ1の内容を表示して改行する",
                "窓を閉じる",
                "アップ1が変更された時の手順",
                "  コンソールへ「変更」を表示して改行する",
                "終わり"));
        }

        [Fact]
        public void Menu_TakesItemsMadeAsメニュー項目And境界線()
        {
            // 1,1 means メニュー1 holds the one ファイル item and ファイル holds the one 境界線, so both kinds
            // are taken as children.
            Assert.StartsWith("1,1\n", Run(
                "ウィンドウを窓として作る",
                "メニューをメニュー1として作る",
                "窓へメニュー1を貼る",
                "メニュー1へファイルというメニュー項目を追加する",
                "ファイルへ線1という境界線を追加する",
                "コンソールへメニュー1の子部品一覧の個数&「,」&ファイルの子部品一覧の個数を表示して改行する",
                "窓を閉じる"));
        }

        /// <summary>A name that is also a verb taking へ (開く) names the item before という; 「ファイルへ開く」 was read as a call (#117 追加する).</summary>
        [Fact]
        public void MenuItem_NamedByAVerbBeforeという()
        {
            // The first child of ファイル must report 開く as its own name, which it only has if 開く was
            // read as the item's name.
            Assert.StartsWith("開く\n", Run(
                "ウィンドウを窓として作る",
                "メニューをメニュー1として作る",
                "窓へメニュー1を貼る",
                "メニュー1へファイルというメニュー項目を追加する",
                "ファイルへ開くという項目を追加する",
                "コンソールへファイルの子部品一覧の1番目の名前を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void MenuItem_InsertsAtTheNumberCountedFromOneAsItDeletes()
        {
            // ファイル：1 is position 1 counted from one, so 丙 goes before 甲 and the order is 丙, 甲, 乙;
            // counted from zero it would have gone between 甲 and 乙.
            Assert.StartsWith("丙甲乙\n", Run(
                "ウィンドウを窓として作る",
                "メニューをメニュー1として作る",
                "窓へメニュー1を貼る",
                "メニュー1へファイルというメニュー項目を追加する",
                "ファイルへ甲という項目を追加する",
                "ファイルへ乙という項目を追加する",
                "ファイル：1へ丙という項目を挿入する",
                "一覧は、ファイルの子部品一覧",
                "コンソールへ一覧の1番目の名前&一覧の2番目の名前&一覧の3番目の名前を表示して改行する",
                "窓を閉じる"));
        }

        /// <summary>
        /// {{e,f},{,}} has two cells in every row, so setting the list again leaves the column
        /// count at two, and the c,d row is gone rather than kept under the new one.
        /// </summary>
        [Fact]
        public void Table_SettingItsListAgainAddsNoColumns()
        {
            // The last row is the one the user types a new row into.
            Assert.StartsWith("{{e,f},{,}}\n", Run(
                "ウィンドウを窓として作る",
                "表部品を表1として作る",
                "窓へ表1を貼る",
                "表1の一覧を{{「a」,「b」},{「c」,「d」}}とする",
                "表1の一覧を{{「e」,「f」}}とする",
                "コンソールへ表1の一覧を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void ToolBarSelectList_選択番号CountsFromOneAsTheSelectListsDoes()
        {
            // 選択番号 1 selects 一, the first item, and reads back as 1.
            Assert.StartsWith("一1\n", Run(
                "ウィンドウを窓として作る",
                "ツールバーをバー1として作る",
                "窓へバー1を貼る",
                "バー1へ選択1という選択リストを作る",
                "選択1の一覧を{「一」,「二」,「三」}とする",
                "選択1の選択番号を1とする",
                "コンソールへ選択1の内容&選択1の選択番号を表示して改行する",
                "窓を閉じる"));
        }

        /// <summary>選択1, typed only when it runs, adds through its own 加える, not データ表's that the parser matched for an unknown receiver.</summary>
        [Fact]
        public void ToolBarSelectList_AddsAnArrayThroughItsOwnProcedure()
        {
            // The list reads {二,三} afterwards: the array's items are added as separate entries of
            // 選択1.
            Assert.StartsWith("{二,三}\n", Run(
                "ウィンドウを窓として作る",
                "ツールバーをバー1として作る",
                "窓へバー1を貼る",
                "バー1へ選択1という選択リストを作る",
                "選択1へ{「二」,「三」}を加える",
                "コンソールへ選択1の一覧を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void DrawnParts_AnEnumPropertyReadsBackAsTheWordThatSetIt()
        {
            // Each enum property is set from a word in a text and must read back as that same
            // word, 矢印 and 中央.
            Assert.StartsWith("矢印\n中央\n", Run(
                "キャンバスをキャンバス1として作る",
                "線1は、キャンバス1へ線を描いたもの",
                "線1の始点形状を「矢印」とする",
                "コンソールへ線1の始点形状を表示して改行する",
                "文字1は、キャンバス1へ「あ」という文字を書いたもの",
                "文字1の横配置を「中央」とする",
                "コンソールへ文字1の横配置を表示して改行する"));
        }

        /// <summary>
        /// 行番号 2 picks 二行目. With 桁 3, the reported start is 4 + (3 - 1) = 6, so 選択開始位置 is a
        /// zero-based character offset while 行番号 and 桁 count from one.
        /// </summary>
        [Fact]
        public void TextArea_LineAndColumnAreCountedFromOne()
        {
            // 「一行目」 and its line break are 4 characters: the third column of line 2 is at 6.
            Assert.StartsWith("2,二行目\n3,6\n", Run(
                "ウィンドウを窓として作る",
                "テキスト領域をテキスト1として作る",
                "窓へテキスト1を貼る",
                "テキスト1へ「一行目」を改行して挿入する",
                "テキスト1へ「二行目」を改行して挿入する",
                "テキスト1へ「三行目」を加える",
                "テキスト1の行番号を2とする",
                "コンソールへテキスト1の行番号&「,」&テキスト1の行内容を表示して改行する",
                "テキスト1の桁を3とする",
                "コンソールへテキスト1の桁&「,」&テキスト1の選択開始位置を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void TextBox_SelectingFromTheSecondCharacterCountsFromOneAsInsertingDoes()
        {
            // Starting at character 2 for 2 characters picks い and う out of あいうえお, so the start
            // counts from one (zero-based offset 1).
            Assert.StartsWith("いう\n", Run(
                "ウィンドウを窓として作る",
                "テキストをテキスト1として作る",
                "窓へテキスト1を貼る",
                "テキスト1の内容を「あいうえお」とする",
                "テキスト1の2文字から2文字選択する",
                "コンソールへテキスト1の選択内容を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void Window_透明度ReadsBackTheNumberSet()
        {
            // Whatever conversion lies between the script's number and the window's opacity, 29
            // has to come back as exactly 29.
            Assert.StartsWith("29\n", Run(
                "ウィンドウを窓として作る",
                "窓の透明度を29とする",
                "コンソールへ窓の透明度を表示して改行する",
                "窓を閉じる"));
        }

        /// <summary>A text holding a fraction, set to a whole-number property, gives the number written as a number gives (was #901).</summary>
        [Fact]
        public void Window_AFractionTextSetsAWholeNumberAsTheWrittenNumberDoes()
        {
            // 300.7 is rounded, not cut off: it gives 301, where cutting it off would give 300.
            Assert.StartsWith("301\n", Run(
                "ウィンドウを窓として作る",
                "窓の幅を「300.7」とする",
                "コンソールへ窓の幅を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void Window_ClosingAWindowShownAsADialogGoesOnWithTheScript()
        {
            // The timer closes the dialog after 100 ms. 戻った is printed only if the dialog call
            // then returns and the script goes on, inside the 30-second limit.
            Assert.StartsWith("戻った\n", Run(
                "ウィンドウを窓として作る",
                "タイマーをT1として作る",
                "T1の間隔を100とする",
                "T1を開始する",
                "窓をダイアログで表示する",
                "コンソールへ「戻った」を表示して改行する",
                "T1が時間になった時の手順",
                "  T1を止める",
                "  窓を閉じる",
                "終わり"));
        }

        /// <summary>
        /// A window 種類 named by a verb word (設定, the verb of データ行's 「…へ…を設定する」), made by 「設定()」, is an error the script
        /// catches (the parse matched データ行's ordinal complement against the bracket call: a NullReferenceException ended the Launcher).
        /// </summary>
        [Fact]
        public void Window_A種類NamedByAVerbMadeWithBracketsIsAnErrorNotACrash()
        {
            // The catch block must print 127 as the error's number, and 後 shows that the script
            // goes on past 監視終わり instead of the Launcher stopping.
            Assert.StartsWith("127\n後\n", Run(
                "例外監視",
                "  小窓は、設定()",
                "発生した場合",
                "  コンソールへエラー情報の番号を表示して改行する",
                "監視終わり",
                "コンソールへ「後」を表示して改行する",
                "設定とは",
                "  ウィンドウを継承する",
                "終わり"));
        }

        [Fact]
        public void ListBox_選択番号一覧CountsFromOneAs選択Does()
        {
            // Items 1 and 3 are chosen counting from one, so 選択番号一覧 must read {1,3}, and asking
            // whether 3 is selected gives ○.
            Assert.StartsWith("{1,3}\n○\n", Run(
                "ウィンドウを窓として作る",
                "リストボックスをリスト1として作る",
                "窓へリスト1を貼る",
                "リスト1へ{「一」,「二」,「三」}を加える",
                "リスト1の選択方法を「複数」とする",
                "リスト1から1を選択する",
                "リスト1から3を選択する",
                "コンソールへリスト1の選択番号一覧を表示して改行する",
                "コンソールへリスト1が3を選択されているかどうかを表示して改行する",
                "窓を閉じる"));
        }

        /// <summary>
        /// The window is shown and then closed by the script itself, and この時の理由 still reads ユーザ操作
        /// for that close.
        /// </summary>
        [Fact]
        public void Window_閉じたGivesTheClosedEventsInformation()
        {
            // この時 of 閉じた is a 窓閉じた時イベント情報 (it was the bare FormClosedEventArgs: この時の理由 was an error).
            Assert.StartsWith("閉じた:ユーザ操作\n", Run(
                "ウィンドウを窓として作る",
                "窓を表示する",
                "窓を閉じる",
                "窓が閉じた時の手順",
                "  コンソールへ「閉じた:」&この時の理由を表示して改行する",
                "終わり"));
        }

        /// <summary>
        /// The procedure inside メイン画面とは is named only 閉じた時の手順, with no part name before it, and
        /// must still print when 画面 is closed.
        /// </summary>
        [Fact]
        public void WindowType_ItsOwn閉じた時の手順Runs()
        {
            // A 種類 inheriting ウィンドウ handles the window's events by procedures named after them (the Launcher and x.exe bound none).
            Assert.StartsWith("閉じた:ユーザ操作\n", Run(
                "メイン画面を画面として作る",
                "画面を表示する",
                "画面を閉じる",
                "メイン画面とは",
                "  ウィンドウを継承する",
                "  閉じた時の手順",
                "    コンソールへ「閉じた:」&この時の理由を表示して改行する",
                "  終わり",
                "終わり"));
        }

        [Fact]
        public void ListView_FewerHeadingsRemoveTheOthers()
        {
            // After four headings and then one, only 名前 is left, so the columns beyond the new
            // list are removed.
            Assert.StartsWith("{名前}\n", Run(
                "ウィンドウを窓として作る",
                "リストビューをビュー1として作る",
                "窓へビュー1を貼る",
                "ビュー1の見出し一覧を{「一」,「二」,「三」,「四」}とする",
                "ビュー1の見出し一覧を{「名前」}とする",
                "コンソールへビュー1の見出し一覧を表示して改行する",
                "窓を閉じる"));
        }

        /// <summary>
        /// Panel1Collapsed and Panel2Collapsed are read by their .NET names. × (false) for both
        /// means 真 leaves each panel shown.
        /// </summary>
        [Fact]
        public void SplitPanel_表示TrueShowsThePanel()
        {
            // 上側表示 and 下側表示 set Panel1Collapsed and Panel2Collapsed themselves, so 真 hid the panel.
            Assert.StartsWith("×\n×\n", Run(
                "分割パネルを分1として作る",
                "分1の上側表示を真とする",
                "コンソールへ分1のPanel1Collapsedを表示して改行する",
                "分1の下側表示を真とする",
                "コンソールへ分1のPanel2Collapsedを表示して改行する"));
        }

        /// <summary>
        /// 大 is not a number, so the size falls back to 8.25, the default font size of WinForms
        /// controls, and the button's font is then made with that size.
        /// </summary>
        [Fact]
        public void Font_AnUnparsableSizeInIts内容TakesTheDefaultSize()
        {
            // The size was left at 0, and making the button's Font of it failed.
            Assert.StartsWith("8.25\n", Run(
                "ボタンをボタン1として作る",
                "Fは、ボタン1のフォント",
                "Fの内容を「DejaVu Sans,大」とする",
                "ボタン1のフォントをFとする",
                "コンソールへボタン1のフォントのサイズを表示して改行する"));
        }

        /// <summary>
        /// HasRed scans every pixel of a saved image, column by column, and returns at the first
        /// strongly red one. A pixel counts when its red is above 200 and its green and blue are
        /// each under 60, so white, black and grey never count.
        /// </summary>
        static bool HasRed(string png)
        {
            using (var picture = new System.Drawing.Bitmap(png))
                for (int x = 0; x < picture.Width; x++)
                    for (int y = 0; y < picture.Height; y++)
                    {
                        var c = picture.GetPixel(x, y);
                        // For example, (230, 20, 20) counts, while the pale pink (255, 128, 128)
                        // does not, because its green is 128.
                        if (c.R > 200 && c.G < 60 && c.B < 60) return true;
                    }
            // An image without a single such pixel, including one with no width or height, gives
            // false.
            return false;
        }

        /// <summary>
        /// The timer waits 500 ms after the window is shown, then captures the 200 by 100 area at
        /// the screen's corner into リンク.png and closes the window.
        /// </summary>
        [Fact]
        public void LinkLabel_リンク色IsTheColourItsLinkIsDrawnIn()
        {
            // An X server of its own: the window at 0,0 is the only one on its screen.
            using (var desktop = new Desktop(string.Join("\n",
                "ウィンドウを窓として作る",
                "窓の位置を{0,0}とする",
                "リンクラベルをリンク1として作る",
                "リンク1の内容を「ABCDEF」とする",
                "リンク1のフォントサイズを20とする",
                "リンク1のリンク色を「赤」とする",
                "窓へリンク1を貼る",
                "リンク1の大きさを{190,60}とする",
                "窓を表示する",
                "タイマーをT1として作る",
                "T1の間隔を500とする",
                "T1を開始する",
                "T1が時間になった時の手順",
                "  T1を止める",
                "  絵は、スクリーンショットとして{0,0,200,100}を取り込んだもの",
                "  絵を「リンク.png」へ保存する",
                "  窓を閉じる",
                "終わり") + "\n"))
            {
                // The screenshot is read only after Finish returns.
                desktop.Finish();
                // The label's text is drawn in its link colour, so a strongly red pixel anywhere
                // in the capture is taken to mean 赤 was used.
                Assert.True(HasRed(System.IO.Path.Combine(desktop.Folder, "リンク.png")));
            }
        }

        [Fact]
        public void SimpleToolBarItem_画像SetWhenItsToolBarHasNoIconYetIsShown()
        {
            // A GUID file name in the temp folder keeps this icon apart from any other file; the
            // file is deleted at the end of the test.
            string icon = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".png");
            // A 16 by 16 bitmap filled with pure red gives HasRed something to find if the icon is
            // drawn.
            using (var red = new System.Drawing.Bitmap(16, 16))
            {
                using (var g = System.Drawing.Graphics.FromImage(red)) g.Clear(System.Drawing.Color.Red);
                red.Save(icon);
            }
            // The image is set on 項目1 right after the item is added, while the toolbar has no icon
            // yet. The screenshot covers 100 by 50 at the screen's corner, where the window is
            // placed.
            using (var desktop = new Desktop(string.Join("\n",
                "ウィンドウを窓として作る",
                "窓の位置を{0,0}とする",
                "シンプルツールバーをツール1として作る",
                "窓へツール1を貼る",
                "項目1は、ツール1へ「A」を加えたもの",
                "項目1の画像を「" + icon + "」とする",
                "窓を表示する",
                "タイマーをT1として作る",
                "T1の間隔を500とする",
                "T1を開始する",
                "T1が時間になった時の手順",
                "  T1を止める",
                "  絵は、スクリーンショットとして{0,0,100,50}を取り込んだもの",
                "  絵を「ツール.png」へ保存する",
                "  窓を閉じる",
                "終わり") + "\n"))
            {
                desktop.Finish();
                Assert.True(HasRed(System.IO.Path.Combine(desktop.Folder, "ツール.png")));
            }
            System.IO.File.Delete(icon);
        }

        [Fact]
        public void ListView_SettingTheSelectionReplacesTheOldOne()
        {
            // Setting 選択番号 to 2 and then 3 leaves only 3 selected ({3}), and setting the list to
            // {1} replaces that selection again; every number counts from one.
            Assert.StartsWith("3{3}\n{1}\n", Run(
                "ウィンドウを窓として作る",
                "リストビューをビュー1として作る",
                "窓へビュー1を貼る",
                "窓を表示する",
                "ビュー1へ「一」を加える",
                "ビュー1へ「二」を加える",
                "ビュー1へ「三」を加える",
                "ビュー1の選択番号を2とする",
                "ビュー1の選択番号を3とする",
                "コンソールへビュー1の選択番号&ビュー1の選択番号一覧を表示して改行する",
                "ビュー1の選択番号一覧を{1}とする",
                "コンソールへビュー1の選択番号一覧を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void ListView_探すGivesTheNumbersOfTheItemsCountedFromOne()
        {
            // Both items containing りんご are found, 1 and 3, not just the exact match, and they are
            // numbered from one.
            Assert.StartsWith("{1,3}\n", Run(
                "ウィンドウを窓として作る",
                "リストビューをビュー1として作る",
                "窓へビュー1を貼る",
                "ビュー1へ「りんご」を加える",
                "ビュー1へ「みかん」を加える",
                "ビュー1へ「青りんご」を加える",
                "コンソールへビュー1から「りんご」を探したものを表示して改行する",
                "窓を閉じる"));
        }

        /// <summary>
        /// The named array becomes one item with りんご and 30 as its two columns.
        /// </summary>
        [Fact]
        public void ListView_加えるTakesANamedArrayAsTheColumns()
        {
            // With 「名という」 the string[] overload (the array is of its type) beats the string one (it converts it); was #117.
            Assert.StartsWith("{りんご,30}\n", Run(
                "ウィンドウを窓として作る",
                "リストビューをビュー1として作る",
                "窓へビュー1を貼る",
                "項目は、ビュー1へ名という{「りんご」,「30」}を加えたもの",
                "コンソールへ項目の詳細内容を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void Tree_選択表示IsOffAsForAListViewWhileTheSelectionHidesWithoutTheFocus()
        {
            // Neither part keeps its selection shown without the focus, so both read ×.
            Assert.StartsWith("×,×\n", Run(
                "ウィンドウを窓として作る",
                "ツリーをツリー1として作る",
                "窓へツリー1を貼る",
                "リストビューをビュー1として作る",
                "窓へビュー1を貼る",
                "コンソールへツリー1の選択表示&「,」&ビュー1の選択表示を表示して改行する",
                "窓を閉じる"));
        }

        /// <summary>
        /// {山田,20,東京} is added, so 詳細 gives the columns after 山田. After 詳細 is set to {30,大阪}, 詳細内容
        /// still begins with 山田, and the item's 番号 is 1 as the first item.
        /// </summary>
        [Fact]
        public void ListViewItem_詳細IsTheColumnsAfterItsTextAnd番号CountsFromOne()
        {
            // 詳細内容 is every column; 詳細 reads back what is set to it. 番号 is 1-based, as 選択番号.
            Assert.StartsWith("{20,東京}\n{30,大阪}\n{山田,30,大阪}\n1\n", Run(
                "ウィンドウを窓として作る",
                "リストビューをビュー1として作る",
                "窓へビュー1を貼る",
                "項目は、ビュー1へ{「山田」,「20」,「東京」}を加えたもの",
                "コンソールへ項目の詳細を表示して改行する",
                "項目の詳細を{「30」,「大阪」}とする",
                "コンソールへ項目の詳細を表示して改行する",
                "コンソールへ項目の詳細内容を表示して改行する",
                "コンソールへ項目の番号を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void Tree_AnImageSetAgainAfterItsIconListIsClearedIsAddedAgain()
        {
            // Setting the image, clearing the icon list, setting it again and reading it back must
            // all run without an error; 済 is printed only if they did.
            Assert.StartsWith("済\n", Run(
                "ウィンドウを窓として作る",
                "ツリーをツリー1として作る",
                "窓へツリー1を貼る",
                "絵は、スクリーンショットとして{0,0,2,2}を取り込んだもの",
                "項目は、ツリー1へ「一」を加えたもの",
                "項目の画像を絵とする",
                "ツリー1のアイコン一覧をクリアする",
                "項目の画像を絵とする",
                "X=項目の画像",
                "コンソールへ「済」を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void TabPage_アイコンReadsBackTheKeySet()
        {
            // The key 「a」 must read back as it was set, though no icon list with such a key is
            // made here.
            Assert.StartsWith("a\n", Run(
                "タブページを表紙として作る",
                "表紙のアイコンを「a」とする",
                "コンソールへ表紙のアイコンを表示して改行する"));
        }

        [Fact]
        public void ListView_SortingByAProcedureTakesAnItemWithFewerColumns()
        {
            // 「b」 has no second column, yet sorting by column 2 with 『0』 has to reach 済.
            Assert.StartsWith("済\n", Run(
                "ウィンドウを窓として作る",
                "リストビューをビュー1として作る",
                "窓へビュー1を貼る",
                "窓を表示する",
                "ビュー1の見出し一覧を{「名」,「値」}とする",
                "ビュー1へ{「a」,「2」}を加える",
                "ビュー1へ「b」を加える",
                "ビュー1の2番を『0』で並べ替える",
                "コンソールへ「済」を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void ListView_SortsByTheColumnGivenWithAProceduresFractionalAnswer()
        {
            // The procedure's answers differ by at most 0.1, for example (1.5 - 1) ÷ 10 = 0.05,
            // yet the sort still follows their sign, giving b (0.5), c (1), a (1.5).
            Assert.StartsWith("bca\n", Run(
                "ウィンドウを窓として作る",
                "リストビューをビュー1として作る",
                "窓へビュー1を貼る",
                "窓を表示する",
                "ビュー1の見出し一覧を{「名」,「値」}とする",
                "ビュー1へ{「a」,「1.5」}を加える",
                "ビュー1へ{「b」,「0.5」}を加える",
                "ビュー1へ{「c」,「1」}を加える",
                "ビュー1の2番を比べる手順で並べ替える",
                "コンソールへビュー1の項目一覧の1番目の内容&ビュー1の項目一覧の2番目の内容&ビュー1の項目一覧の3番目の内容を表示して改行する",
                "窓を閉じる",
                "【甲】と【乙】を比べる手順",
                "  (甲-乙)÷10を返す",
                "終わり"));
        }

        [Fact]
        public void MaskedTextBox_行数OfOneLineIsOne()
        {
            // A single line with no line break counts as 1 line, not 0.
            Assert.StartsWith("1\n", Run(
                "ウィンドウを窓として作る",
                "マスクテキストをテキスト1として作る",
                "窓へテキスト1を貼る",
                "テキスト1の内容を「一」とする",
                "コンソールへテキスト1の行数を表示して改行する",
                "窓を閉じる"));
        }

        [Fact]
        public void Hash_IsATypeAndHashesJapaneseTextAsUtf8()
        {
            // The MD5 of abc and the SHA-1 of あ are printed as uppercase hexadecimal, joined by /;
            // the second value is over the UTF-8 bytes of あ.
            Assert.StartsWith("900150983CD24FB0D6963F7D28E17F72/98FDFC0A7426BBB0FCA0B106FD1A6C907446D7C0\n", Run(
                "Hというハッシュを作る",
                "コンソールへ(H:「abc」を「MD5」で計算したもの)&「/」&(H:「あ」を「SHA1」で計算したもの)を表示して改行する"));
        }
    }
}
