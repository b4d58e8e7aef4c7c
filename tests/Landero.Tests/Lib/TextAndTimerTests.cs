using System;
using Xunit;

namespace Landero.Tests.Lib
{
    /// <summary>
    /// Texts in arrays and in 文字列関連操作, colours from arrays and the タイマー class, each through bin/Launcher.exe.
    /// </summary>
    public class TextAndTimerTests
    {
        static void Lines(string output, params string[] expected)
        {
            string[] lines = output.Replace("\r", "").Split('\n');
            Assert.True(lines.Length >= expected.Length, output);
            Assert.Equal(string.Join("\n", expected), string.Join("\n", lines, 0, expected.Length));
        }

        static string Run(params string[] lines) => LauncherProcess.Run(string.Join("\n", lines) + "\n");

        [Fact]
        public void TextsSortAsTextsAndNumberTextsAsNumbers()
        {
            Lines(Run(
                "名前は、{「さくら」,「あおい」,「ひな」}",
                "名前を昇順に並べ替える",
                "コンソールへ名前を表示して改行する",
                "名前を降順に並べ替える",
                "コンソールへ名前を表示して改行する",
                "名前を小さい順に並べ替える",
                "コンソールへ名前を表示して改行する",
                "数は、{「10」,「9」,「100」}",
                "数を大きい順に並べ替える",
                "コンソールへ数を表示して改行する"),
                "{あおい,さくら,ひな}", "{ひな,さくら,あおい}", "{あおい,さくら,ひな}", "{100,10,9}");
        }

        [Fact]
        public void NumbersAndTextsInOneArraySortByNumber()
        {
            Lines(Run(
                "Aは、{5,「3」,1}",
                "Aを並べ替える",
                "コンソールへAを表示して改行する",
                "Bは、{2.5,「1.5」,1}",
                "Bを並べ替える",
                "コンソールへBを表示して改行する",
                // Texts among them that are all numbers sort by number too (were {-1,9,10,8.5}, {3,100,20}: two texts as texts).
                "Cは、{「10」,9,「8.5」,-1}",
                "Cを並べ替える",
                "コンソールへCを表示して改行する",
                "Dは、{「100」,「20」,3}",
                "Dを降順に並べ替える",
                "コンソールへDを表示して改行する"),
                "{1,3,5}", "{1,1.5,2.5}", "{-1,8.5,9,10}", "{100,20,3}");
        }

        [Fact]
        public void EmptyTextSeparatorsAndFormats()
        {
            Lines(Run(
                "Xは、空",
                "コンソールへ「<」&X&「>」を表示して改行する",
                "Aは、「2026/12/14」を区切ったもの",
                "コンソールへAの個数を表示して改行する",
                "Bは、「12:30」を区切ったもの",
                "コンソールへBを表示して改行する",
                "コンソールへ3.14159を「0.00」へ整えたものを表示して改行する",
                "Sは、「42」",
                "Tは、Sを5桁に整えたもの",
                "コンソールへTを表示して改行する"),
                "<>", "3", "{12,30}", "3.14", "00042");
        }

        [Fact]
        public void FormatsInsideASentence()
        {
            // 整える leaves コンソールへ to 表示する; in 「XのN桁パーセント形式」 X and N are the noun procedure's.
            Lines(Run(
                "コンソールへ「42」を5桁に整えたものを表示して改行する",
                "コンソールへ0.256の1桁パーセント形式を表示して改行する",
                "Xは、0.256",
                "Nは、2",
                "コンソールへXのN桁パーセント形式を表示して改行する"),
                "00042", "25.6 %", "25.60 %");
        }

        [Fact]
        public void PadsFullWidthDigitsAndFractionsToADigitCount()
        {
            // Was #901 Input string was not in a correct format: the text was read by int.Parse.
            Lines(Run("コンソールへ(「４２」を5桁に整えたもの)&「/」&(2.5を5桁に整えたもの)を表示して改行する"), "00042/  2.5");
        }

        [Fact]
        public void ATextHoldingANumberIsFormattedAsTheNumber()
        {
            // Was 1234.5: the text was given to the format unchanged.
            Lines(Run("Aは、「1234.5」", "コンソールへAを「#,0.00」へ整えたものを表示して改行する"), "1,234.50");
        }

        [Fact]
        public void AFiveElementArrayIsAnRgbColour()
        {
            Lines(Run(
                "ボタンをボタン1として作る",
                "ボタン1の背景色は{10,200,30,40,50}",
                "コンソールへボタン1の背景色を表示して改行する"),
                "#0AC81E");
        }

        [Fact]
        public void ATimerStartsAndStopsWithItsVerbs()
        {
            // T1 ticks once and is stopped by its own event procedure; T2 closes the window later, which ends the program.
            Lines(LauncherProcess.Run(string.Join("\n",
                "ウィンドウを窓として作る",
                "窓を表示する",
                "タイマーをT1として作る",
                "T1の間隔を50とする",
                "T1を開始する",
                "タイマーをT2として作る",
                "T2の間隔を500とする",
                "T2を開始する",
                "",
                "T1が時間になった時の手順",
                "  コンソールへ「時間」を表示して改行する",
                "  T1を止める",
                "終わり",
                "T2が時間になった時の手順",
                "  コンソールへ「終」を表示して改行する",
                "  窓を閉じる",
                "終わり") + "\n", timeoutSeconds: 30),
                "時間", "終");
        }
    }
}
