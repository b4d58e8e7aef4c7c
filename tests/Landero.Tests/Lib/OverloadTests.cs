using Xunit;

namespace Landero.Tests.Lib
{
    /// <summary>
    /// How a call picks its procedure among those of its verb, and how verb names are read: each script runs through
    /// bin/Launcher.exe and what it wrote to the console is checked.
    /// </summary>
    public class OverloadTests
    {
        static string Run(params string[] lines)
        {
            return LauncherProcess.Run(string.Join("\n", lines) + "\n").Replace("\r", "");
        }

        [Fact]
        public void AnOrdinalWithTheMeasureWordOfTheProcedureComesFirst()
        {
            Assert.StartsWith("b\nd\n", Run(
                "表は、{{「a」,「b」,「x」},{「c」,「d」,「2」}}",
                "Xは、表から2列を取り出したもの",
                "コンソールへX(1)を表示して改行する",
                "コンソールへX(2)を表示して改行する"));
        }

        /// <summary>
        /// A 「…たもの」 several verbs share takes the procedures of all, but a type that names one so itself answers with
        /// that one (基本数学計算's 引いたもの, which leaves N as it is, not its 引く); a verb named in the past form (割った)
        /// is read before もの.
        /// </summary>
        [Theory]
        [InlineData("Xは、10から3を引いたもの", "7")]
        [InlineData("Xは、Nから3を引いたもの", "7")]
        [InlineData("Xは、10を4で割ったもの", "2.5")]
        [InlineData("Xは、10と3を足したもの", "13")]
        public void APastFormReachesTheProcedureOfItsWord(string line, string expected)
        {
            Assert.StartsWith(expected + "\n10\n", Run(
                "Nは、10",
                line,
                "コンソールへXを表示して改行する",
                "コンソールへNを表示して改行する"));
        }

        [Fact]
        public void EachNameBetweenSlashesIsAVerb()
        {
            Assert.StartsWith("1\n0\n", Run(
                "Dは辞書",
                "Dへ「犬」として「dog」を設定する",
                "Dへ「猫」として「cat」を設定する",
                "Dから「犬」を消す",
                "コンソールへDの個数を表示して改行する",
                "Dから「猫」を削除する",
                "コンソールへDの個数を表示して改行する"));
        }

        [Fact]
        public void ATableSwapsTwoRows()
        {
            Assert.StartsWith("{e,f}\n{c,d}\n{a,b}\n", Run(
                "Tは表配列",
                "Tの内容を「a,b",
                "c,d",
                "e,f」とする",
                "Tの1行と3行を交換する",
                "コンソールへTの内容を表示して改行する"));
        }

        /// <summary>表配列's 交換 and 列を交換 take the table with の ([自分("の")]); 列を削除 makes rows of its clones.</summary>
        [Fact]
        public void ATableTakesItsColumnsInTheFormsItsProceduresDeclare()
        {
            Assert.StartsWith("{c,a,b}\n{f,d,e}\n{c,b}\n{f,e}\n", Run(
                "Tは表配列",
                "Tの内容を「a,b,c",
                "d,e,f」とする",
                "Tの2と3を交換する",
                "Tの1列目と2列目を交換する",
                "コンソールへTの内容を表示して改行する",
                "Xは、Tから2列目を消したもの",
                "コンソールへXの内容を表示して改行する"));
        }

        /// <summary>An overload tried in vain reports nothing: データ表's 一覧で設定 by column number reads 「表の「名前」」 whole.</summary>
        [Fact]
        public void AnOverloadTriedInVainReportsNoError()
        {
            Assert.StartsWith("{x}\n", Run(
                "表は、データ表()",
                "表へ「名前」という列を加える",
                "表へ{「a」}を加える",
                "表の「名前」へ{「x」}を一覧で設定する",
                "コンソールへ(表から「名前」を一覧で取得したもの)を表示して改行する"));
        }

        /// <summary>In the colon form the receiver before ： takes the place of データ表's [自分連体詞("へ")] and [自分序数詞("列", "へ")] receiver.</summary>
        [Fact]
        public void ATableTakesItsColumnAfterTheColon()
        {
            Assert.StartsWith("{x}\n{9}\n", Run(
                "表は、データ表()",
                "表へ「名前」という列を加える",
                "表へ「値」という列を加える",
                "表へ{「a」,1}を加える",
                "表：「名前」へ{「x」}を一覧で設定する",
                "表：2列へ{9}を一覧で設定する",
                "コンソールへ(表から「名前」を一覧で取得したもの)を表示して改行する",
                "コンソールへ(表から「値」を一覧で取得したもの)を表示して改行する"));
        }

        /// <summary>
        /// A データ行 typed only at run time takes its column after the colon as after の; a procedure of another type in a form
        /// the row lacks (辞書's 「…へ…として…を設定する」) is an error, not run on the row (Mono crashed).
        /// </summary>
        [Fact]
        public void ARowTypedAtRunTimeTakesOnlyItsOwnProcedures()
        {
            Assert.StartsWith("117\n{z}\n{9}\n", Run(
                "表は、データ表()",
                "表へ「名前」という列を加える",
                "表へ「値」という列を加える",
                "表へ{「a」,1}を加える",
                "表の行一覧のすべてのRについて繰り返す",
                "  R：「名前」へ「z」を設定する",
                "  R：2列に9を設定する",
                "  例外監視",
                "    Rへ「名前」として「丁」を設定する",
                "  発生した場合",
                "    コンソールへエラー情報の番号を表示して改行する",
                "  監視終わり",
                "繰り返し終わり",
                "コンソールへ(表から「名前」を一覧で取得したもの)を表示して改行する",
                "コンソールへ(表から「値」を一覧で取得したもの)を表示して改行する"));
        }

        /// <summary>An array read from a .NET array (データ表's 行一覧, a データ行[]) goes to the overload of its element type, not to object[].</summary>
        [Fact]
        public void AnArrayOfRowsGoesToTheOverloadOfRows()
        {
            Assert.StartsWith("{{a}}\n", Run(
                "表は、データ表()",
                "表へ「名前」という列を加える",
                "表へ{「a」}を加える",
                "表2は、データ表()",
                "表2へ表の行一覧を加える",
                "コンソールへ表2の一覧を表示して改行する"));
        }

        /// <summary>
        /// In the colon form the receiver before ： fills the self complement, so a として the call writes is not it:
        /// ショートカットファイル's 作成 with [自分("として")] gives way to the one taking 説明 with として.
        /// </summary>
        [Fact]
        public void TheColonFormLeavesAWrittenComplementOfTheSelfParticle()
        {
            Assert.StartsWith("説明:メモ\nアイコン:i.ico\n", Run(
                "Sは、ショートカットファイル：「a.txt」を「b.lnk」へ「メモ」として「i.ico」で作成",
                "コンソールへ「説明:」&Sの説明を表示して改行する",
                "コンソールへ「アイコン:」&Sのアイコンを表示して改行する"));
        }

        /// <summary>A column the row has not, read while the overloads of 設定 are tried, is the line's error, and later errors are reported too.</summary>
        [Fact]
        public void AMissingColumnInATriedOverloadLeavesLaterErrorsReported()
        {
            Assert.StartsWith("901\n901\n", Run(
                "表は、データ表()",
                "表へ「品」という列を加える",
                "表へ{「栗」}を加える",
                "行1は、表の1行を取得したもの",
                "例外監視\n  行1の「在庫」へ5を設定する\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり",
                "例外監視\n  B=表の3行を取得したもの\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり"));
        }
    }
}
