using System;
using Xunit;

namespace Landero.Tests.Lib
{
    /// <summary>
    /// The standard library of Landero.Core (CoreLibrary, RuntimeModel) as scripts use it: each script runs through
    /// bin/Launcher.exe with every plug-in beside the engine, and what it wrote to the console is checked.
    /// </summary>
    public class LibraryScriptTests
    {
        static string[] Run(params string[] lines)
        {
            string output = LauncherProcess.Run(string.Join("\n", lines) + "\n");
            return output.Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.None);
        }

        static void Lines(string[] output, params string[] expected)
        {
            Assert.True(output.Length >= expected.Length, string.Join("|", output));
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i], output[i]);
            }
        }

        [Fact]
        public void EveryPlugInBesideTheEngineLoadsWithoutAWord()
        {
            Assert.Equal("こんにちは", LauncherProcess.Run("コンソールへ「こんにちは」を表示する\n"));
        }

        [Fact]
        public void TextOperations()
        {
            Lines(Run(
                "文は、「Hello World」",
                "コンソールへ文の文字数を表示して改行する",
                "コンソールへ文の大文字を表示して改行する",
                "結果は、文から「World」を「Landero」へ置換したもの",
                "コンソールへ結果を表示して改行する",
                "位置は、文から「o」を探したもの",
                "コンソールへ位置を表示して改行する",
                "位置は、文から「z」を探したもの",
                "コンソールへ位置を表示して改行する",
                "カナは、「カタカナ」",
                "コンソールへカナのひらがなを表示して改行する",
                "もし文が「Hello」で始まるなら、コンソールへ「始まる」を表示して改行する",
                "もし文が「xyz」を含むなら、コンソールへ「含む」を表示して改行する",
                "区切りは、「a,b,c」を「,」で区切ったもの",
                "コンソールへ区切りの個数を表示して改行する",
                "空は、「」を「,」で区切ったもの",
                "コンソールへ空の個数を表示して改行する"),
                "11", "HELLO WORLD", "Hello Landero", "5", "0", "かたかな", "始まる", "3", "0");
        }

        [Fact]
        public void ReplacingAnEmptyTextStopsTheScript()
        {
            Lines(Run(
                "Xは、「Hello」から「」を「a」へ置換したもの",
                "コンソールへ「後」を表示する"),
                "");
        }

        [Fact]
        public void NumbersBooleansAndBasicMath()
        {
            Lines(Run(
                "コンソールへ3+4×2を表示して改行する",
                "Xは、7÷2",
                "コンソールへXを表示して改行する",
                "Xは、10を3で割った剰り",
                "コンソールへXを表示して改行する",
                "Xは、10000000000+1",
                "コンソールへXを表示して改行する",
                "Xは、0.5+0.25",
                "コンソールへXを表示して改行する",
                "Xは、「12」+3",
                "コンソールへXを表示して改行する",
                "Xは、基本数学計算の円周率",
                "コンソールへXを表示して改行する",
                "Xは、円周率",
                "コンソールへXを表示して改行する",
                "Xは、3が5より大きい",
                "コンソールへXを表示して改行する",
                "Xは、5が3より大きい",
                "コンソールへXを表示して改行する"),
                "11", "3.5", "1", "10000000001", "0.75", "123", Math.PI.ToString(), Math.PI.ToString(), "×", "○");
        }

        [Fact]
        public void ArraysCountSortAndIndexFromOne()
        {
            Lines(Run(
                "Aは、{3,1,2}",
                "コンソールへAの個数を表示して改行する",
                "Aを並べ替える",
                "コンソールへA(1)を表示して改行する",
                "コンソールへA(3)を表示して改行する",
                "コンソールへA(4)を表示して改行する",
                "コンソールへA(0)を表示して改行する",
                "コンソールへ「後」を表示して改行する"),
                "3", "1", "3", "", "");
        }

        [Fact]
        public void DictionariesFindTheirEntriesByKeyText()
        {
            Lines(Run(
                "Dは、{a=1,b=2}",
                "コンソールへDの個数を表示して改行する",
                "Xは、Dから「b」を取得したもの",
                "コンソールへXを表示して改行する",
                "Xは、Dから「z」を取得したもの",
                "コンソールへ「後」を表示して改行する"),
                "2", "2", "");
        }

        [Fact]
        public void DatesAndRanges()
        {
            Lines(Run(
                "Nは、今",
                "コンソールへNの年を表示して改行する",
                "Dは、「2024/02/28 10:20:30」を日時形式化したもの",
                "コンソールへDの年を表示して改行する",
                "Eは、Dの翌日",
                "コンソールへEの日を表示して改行する",
                "コンソールへEの分を表示して改行する",
                "Xは、日付時刻関連操作の今年",
                "コンソールへXを表示して改行する",
                "Rは、1～5",
                "コンソールへRの開始値を表示して改行する",
                "コンソールへRの終了値を表示して改行する"),
                DateTime.Now.Year.ToString(), "2024", "29", "20", DateTime.Now.Year.ToString(), "1", "5");
        }

        [Fact]
        public void Base64()
        {
            Lines(Run(
                "Xは、BASE64形式へ「hello」を変換したもの",
                "コンソールへXを表示して改行する"),
                "aGVsbG8=");
        }

        [Fact]
        public void ErrorsAreWatchedOrIgnored()
        {
            Lines(Run(
                "例外監視",
                "  X=1÷0",
                "  コンソールへ「届かない」を表示して改行する",
                "発生した場合",
                "  コンソールへ「捕捉」を表示して改行する",
                "監視終わり",
                "エラーを無視する",
                "コンソールへ「続く」を表示して改行する"),
                "捕捉", "続く");
        }
    }
}
