using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>Sentences the parser misread, each run by the Launcher as users run it.</summary>
    public class ParserRegressionTests
    {
        // stdout comes first; a run-time error would leave the error box open and the run times out.
        static string Run(params string[] lines) => LauncherProcess.Run(string.Join("\n", lines) + "\n", timeoutSeconds: 30);

        [Fact]
        public void ACounterWordOfAnOrdinalCountsOnlyRightAfterANumber()
        {
            // 行 and 列 of データ表's ordinals ([序数詞("行", "を")]) stay inside the names 二行目, 行番号 and 列番号.
            Assert.StartsWith("5\n2\n102\n2\n", Run(
                "二行目は、5",
                "コンソールへ二行目を表示して改行する",
                "格子は、表部品()",
                "格子の一覧を{{「a」,「b」},{「c」,「d」}}とする",
                "セル達は、格子のRows(1)のセル一覧",
                "Cは、セル達(2)",
                "RNは、Cの行番号",
                "コンソールへRNを表示して改行する",
                "コンソールへCの列番号+100を表示して改行する",
                "表は、データ表()",
                "表へ「番号」という列を加える",
                "表へ{1}を加える",
                "表へ{2}を加える",
                "表へ{3}を加える",
                "表から2行を消す",
                "コンソールへ表のRowsのCountを表示して改行する"));
        }

        const string Table = "表はデータ表\n表へ「a」という列を加える\n表へ「b」という列を加える\n表へ{1,2}を加える\n表へ{3,4}を加える\n";

        /// <summary>Right after a number the counter word is the counter, also where the script names a variable with it.</summary>
        [Theory]
        [InlineData("列は、1\n表の1列へ{7,8}を一覧で設定する\nA=表の1列を一覧で取得\nコンソールへA(1)を表示して改行する", "7\n")]
        [InlineData("行は、1\nR=表の2行からデータ行を取得\nコンソールへR(1)を表示して改行する", "4\n")]
        [InlineData("番は、1\nAは、{1,2,3,4}\nAから1番と3番を交換する\nコンソールへAを表示して改行する", "{3,2,1,4}\n")]
        public void ACounterWordAfterANumberIsTheCounterWhateverElseItNames(string lines, string expected)
        {
            Assert.StartsWith(expected, Run(Table + lines));
        }

        [Fact]
        public void AValuedFormTakesNoParticleOnlyAProcedureGivingNothingHas()
        {
            // データベースエンジン's 取得 takes を with へ but gives nothing: 「…取得したもの」 left コンソールへ to 表示して改行する.
            Assert.StartsWith("{1,3}\n", Run(Table + "コンソールへ表の1列を一覧で取得したものを表示して改行する"));
        }

        const string Grid = "格子は、表部品()\n格子の一覧を{{「a」,「b」},{「c」,「d」}}とする\nセル達は、格子のRows(1)のセル一覧\nCは、セル達(2)\n";

        /// <summary>A counter word stays inside a member name (行番号 after a variable 行, 最大文字数 of a value typed at run time, 表示番号 beside a variable 表); right after a variable it counts.</summary>
        [Theory]
        [InlineData(Grid + "行は、1\n列は、2\nコンソールへ「c」&Cの行番号&Cの列番号を表示して改行する", "c22\n")]
        [InlineData("Tは、文章テキスト()\nTを見る\n【X】を見る手順\n  コンソールへ「x」&Xの最大文字数を表示して改行する\n終わり", "x32767\n")]
        [InlineData(Table + "M=1\n表からM行を消す\nコンソールへ表のRowsのCountを表示して改行する", "1\n")]
        [InlineData(Grid + "表は、1\n格子のColumnsのすべての項目について繰り返す\n  Dは、項目\n  コンソールへDの表示番号&「,」を表示して改行する\n繰り返し終わり", "1,\n2,\n")]
        public void ACounterWordStaysInsideAMemberName(string lines, string expected)
        {
            Assert.StartsWith(expected, Run(lines));
        }

        /// <summary>A variable right before the counter word is the number of the receiver's ordinal (「AのN番から」), not its member.</summary>
        [Theory]
        [InlineData("Aは、{3,1,3,2,5}\nN=3\nXは、AのN番から3をひとつ探したもの", "3\n")]
        [InlineData("Sは、「abcabc」\nI=2\nXは、SのI文字から3文字取り出したもの", "bca\n")]
        public void AVariableBeforeTheCounterWordIsTheNumberOfTheOrdinal(string lines, string expected)
        {
            Assert.StartsWith(expected, Run(lines, "コンソールへXを表示して改行する"));
        }

        [Theory]
        [InlineData("Nが3未満かつMが1以上限り繰り返す")]
        [InlineData("Nが3以上またはMが0となるまで繰り返す")]
        public void AConditionJoinedByAWordIsTheWholeConditionOfALoop(string header)
        {
            // 限り and となるまで take the whole かつ/または chain, as の間 does.
            Assert.StartsWith("0\n1\n2\n終\n", Run(
                "Nは、0",
                "Mは、1",
                header,
                "  コンソールへNを表示して改行する",
                "  Nを増やす",
                "繰り返し終わり",
                "コンソールへ「終」を表示して改行する"));
        }

        [Fact]
        public void AStatementInANamespaceBodyIsPassedOver()
        {
            // 〔433〕 is the namespace marker the parser reads; a statement in the body made it loop without end.
            Assert.StartsWith("前\n後\n", Run(
                "コンソールへ「前」を表示して改行する",
                "道具〔433〕",
                "  Aは、1",
                "終わり",
                "コンソールへ「後」を表示して改行する"));
        }

        [Fact]
        public void ASquareBracketWithNoPartnerIsACharacterOfTheText()
        {
            Assert.StartsWith("a [ b\nc ] d\nx=5]\n次\n", Run(
                "Xは、5",
                "コンソールへ「a [ b」を表示して改行する",
                "コンソールへ「c ] d」を表示して改行する",
                "コンソールへ「x=[X]]」を表示して改行する",
                "コンソールへ「次」を表示して改行する"));
        }
    }
}
