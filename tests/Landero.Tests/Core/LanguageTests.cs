using System.IO;
using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>Sentences of the language, each run by the Launcher as users run it.</summary>
    public class LanguageTests
    {
        // stdout comes first; Mono may add a line of its own on stderr after it.
        static string Run(params string[] lines) => LauncherProcess.Run(string.Join("\n", lines) + "\n", timeoutSeconds: 30);

        [Fact]
        public void ALocalOfAProcedureTakesAValueComputedFromItsParameter()
        {
            // X has no type: Y is typed 数値 by X×2, not 倍浮動小数, so the whole 10 fits it (was #115).
            Assert.StartsWith("10\n", Run(
                "結果は、5を倍にしたもの",
                "コンソールへ結果を表示して改行する",
                "【X】を倍にする手順",
                "  Yは、X×2",
                "  Yを返す",
                "終わり"));
        }

        [Fact]
        public void CounterWordsOfPlugInOrdinalsAreWords()
        {
            // 行 of データ表.消す ([序数詞("行", "を")], also 「行を」 of a formal complement) and 番 of データ行.取得.
            Assert.StartsWith("2\n丙\n", Run(
                "表は、データ表()",
                "表へ「番号」という列を加える",
                "表へ「名前」という列を加える",
                "表へ{1,「甲」}を加える",
                "表へ{2,「乙」}を加える",
                "表へ{3,「丙」}を加える",
                "表から2行を消す",
                "コンソールへ表のRowsのCountを表示して改行する",
                "一覧は、表の行一覧",
                "R2は、一覧(2)",
                "値は、R2から2番を取得",
                "コンソールへ値を表示して改行する"));
        }

        [Fact]
        public void EnumMembersAreNamedInJapaneseInPropertiesVariablesAndArguments()
        {
            // 表示方法 is a System.Windows.Forms.View; its members are named by 表示方法enum ([列挙体(typeof(View))]).
            Assert.StartsWith("詳細\n縮小版\n", Run(
                "LVはリストビュー",
                "LVの表示方法を「詳細」とする",
                "コンソールへLVの表示方法を表示して改行する",
                "方式は、「縮小版」",
                "LVの表示方法を方式とする",
                "コンソールへLVの表示方法を表示して改行する"));
        }

        [Fact]
        public void ABareEnumMemberIsAnArgumentThoughItsWordsMakeAFormalComplement()
        {
            // 「倍精度浮動小数点数として」 is the formal complement of 書き込む; 読み取る takes [として] 書き込み型.
            string file = Path.Combine(Path.GetTempPath(), "landero-tests", System.Guid.NewGuid().ToString("N") + ".bin");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            Assert.StartsWith("3.5\n", Run(
                "書はバイナリファイル",
                "書に「" + file + "」を開く",
                "3.5を倍精度浮動小数点数として書へ書き込む",
                "書を閉じる",
                "読はバイナリファイル",
                "読に「" + file + "」を開く",
                "読から倍精度浮動小数点数として読み取る",
                "コンソールへそれを表示して改行する"));
        }

        [Fact]
        public void AComparisonIsTheValueOfAComplementAfterAnother()
        {
            // 1>0 took the stacked コンソールへ into itself, and 表示して改行する had only 〔真偽値〕を (was #118).
            Assert.StartsWith("○\n", Run("コンソールへ1>0を表示して改行する"));
        }

        [Fact]
        public void ConditionsJoinWithWordsAndSymbols()
        {
            // かつ / または / あるいは (Words.接続詞) and ∧ ∨ ∥; on whole numbers ∧ and ∨ work on the bits.
            Assert.StartsWith("A\nB\nC\nD\n2\n7\n", Run(
                "Xを3とする",
                "もしXが1以上かつXが6以下なら",
                "  コンソールへ「A」を表示して改行する",
                "もし終わり",
                "もしXが5以上またはXが2以下なら",
                "  コンソールへ「違う」を表示して改行する",
                "他なら",
                "  コンソールへ「B」を表示して改行する",
                "もし終わり",
                "もしXが5以上あるいはXが3以下なら",
                "  コンソールへ「C」を表示して改行する",
                "もし終わり",
                "もし(X≧1)∧(X≦6)∧((X≧5)∨(X≦3))なら",
                "  コンソールへ「D」を表示して改行する",
                "もし終わり",
                "もし(X≧5)∥(X≦0)なら",
                "  コンソールへ「違う」を表示して改行する",
                "もし終わり",
                "コンソールへ(6∧3)を表示して改行する",
                "コンソールへ(6∨3)を表示して改行する"));
        }

        [Fact]
        public void AnUntilLoopSpelledWithとなるまでRunsItsBody()
        {
            Assert.StartsWith("1\n2\n3\n", Run(
                "数を0とする",
                "数が3となるまで繰り返す",
                "  数を数+1とする",
                "  コンソールへ数を表示して改行する",
                "繰り返し終わり"));
        }

        /// <summary>
        /// A fraction to start from or step by makes the counter a fraction (was #115, 整数 i), as a counter a literal typed
        /// 浮動小数 counts in 浮動小数 (was #115, a 長整数 given); a whole loop on it after goes on. A text holding a fraction
        /// counts as the fraction written does.
        /// </summary>
        [Theory]
        [InlineData("iへ0から1まで0.25ずつ繰り返す", "0,0.25,0.5,0.75,1,")]
        [InlineData("iへ0から1まで0.1ずつ繰り返す", "0,0.1,0.2,0.3,0.4,0.5,0.6,0.7,0.8,0.9,1,")]
        [InlineData("iへ0.5から2まで繰り返す", "0.5,1.5,")]
        // Counts in the decimals written: 0 (was -2.77555756156289E-17) and the end value 1 (was left out).
        [InlineData("iへ-0.5から1まで0.1ずつ繰り返す", "-0.5,-0.4,-0.3,-0.2,-0.1,0,0.1,0.2,0.3,0.4,0.5,0.6,0.7,0.8,0.9,1,")]
        [InlineData("iは、0.5\niへ1から3まで繰り返す", "1,2,3,")]
        // A text that holds a fraction counts as the number written does (was #115 整数, i, 倍浮動小数).
        [InlineData("iへ0から1まで「0.25」ずつ繰り返す", "0,0.25,0.5,0.75,1,")]
        [InlineData("iへ0から「2.5」まで繰り返す", "0,1,2,")]
        [InlineData("iへ「3.5」から1まで繰り返す", "3.5,2.5,1.5,")]
        [InlineData("s=「0.5」\niへ0から1までsずつ繰り返す", "0,0.5,1,")]
        public void ACountingLoopFromOrByAFractionCountsInFractions(string header, string expected)
        {
            Assert.StartsWith(expected + "\n1,2,\n", Run(
                header,
                "  コンソールへi&「,」を表示する",
                "繰り返し終わり",
                "コンソールへ「」を表示して改行する",
                "iへ1から2まで繰り返す",
                "  コンソールへi&「,」を表示する",
                "繰り返し終わり",
                "コンソールへ「」を表示して改行する"));
        }

        [Fact]
        public void ATextThatIsNoNumberAsACountingLoopsStepOrEndIsReported()
        {
            // 「半分」 converted to 0: a step of 0 looped for ever, an end of 0 counted 10 down to 0. A text holding a number still counts.
            Assert.StartsWith("130\n130\n1\n2\n3\n", Run(
                "例外監視",
                "  iへ1から2まで「半分」ずつ繰り返す",
                "    コンソールへiを表示して改行する",
                "  繰り返し終わり",
                "発生した場合",
                "  コンソールへエラー情報の番号を表示して改行する",
                "監視終わり",
                "例外監視",
                "  iへ10から「十」まで繰り返す",
                "    コンソールへiを表示して改行する",
                "  繰り返し終わり",
                "発生した場合",
                "  コンソールへエラー情報の番号を表示して改行する",
                "監視終わり",
                "iへ1から「３」まで「1」ずつ繰り返す",
                "  コンソールへiを表示して改行する",
                "繰り返し終わり"));
        }

        [Fact]
        public void でないNegatesAConditionOfもしAndOfAWhileLoop()
        {
            Assert.StartsWith("A\n3\n", Run(
                "Xは、3",
                "もしXが5でないなら",
                "  コンソールへ「A」を表示して改行する",
                "もし終わり",
                "もしXが3でないなら",
                "  コンソールへ「B」を表示して改行する",
                "もし終わり",
                "Yは、0",
                "Yが3でない限り繰り返す",
                "  YをY+1とする",
                "繰り返し終わり",
                "コンソールへYを表示して改行する"));
        }

        [Fact]
        public void 例外監視CatchesEachPassOfALoopAndAnErrorInAReturnedExpression()
        {
            Assert.StartsWith("捕捉\n捕捉\n終わり\n捕捉2\n", Run(
                "1から2まで繰り返す",
                "  例外監視",
                "    コンソールへ1÷0を表示して改行する",
                "  発生した場合",
                "    コンソールへ「捕捉」を表示して改行する",
                "  監視終わり",
                "繰り返し終わり",
                "コンソールへ「終わり」を表示して改行する",
                "例外監視",
                "  Zは、0を割ったもの",
                "  コンソールへ「続き」を表示して改行する",
                "発生した場合",
                "  コンソールへ「捕捉2」を表示して改行する",
                "監視終わり",
                "【X】を割る手順",
                "  1÷Xを返す",
                "終わり"));
        }

        [Fact]
        public void 内容OfANumberIsItsText()
        {
            // 内容 of 整数 was read on the int it holds: InvalidCastException and its stack trace (x_full.exe printed 5).
            Assert.StartsWith("5/2.5\n", Run(
                "N=5",
                "コンソールへNの内容&「/」&2.5の内容を表示して改行する"));
        }

        [Fact]
        public void TextsCompareForEqualityButNotForOrder()
        {
            // 「「abc」＜「abd」」 was 真 (texts ordered by code); 文字列 compares only for equality, as script_full.exe does.
            Assert.StartsWith("文字列で大小比較はできません。", Run(
                "例外監視",
                "  もし「abc」＜「abd」なら",
                "    コンソールへ「小さい」を表示して改行する",
                "  もし終わり",
                "発生した場合",
                "  コンソールへエラー情報のメッセージを表示して改行する",
                "監視終わり"));
        }

        [Fact]
        public void ATextAndANumberCompareBy文字列sRuleWhicheverSideTheTextIsOn()
        {
            // 「「10」＝10」 and 「10の場合」 on 「10」 were ×, and 「9＜「10」」 silently ×: 文字列 takes the other value as text, and ordering is its error.
            Assert.StartsWith("○○×\n一致\n文字列で大小比較はできません。", Run(
                "kは、「10」",
                "コンソールへ(「10」＝10)&(10＝「10」)&(10≠「10」)を表示して改行する",
                "kによって分岐",
                "  10の場合",
                "    コンソールへ「一致」を表示して改行する",
                "分岐終わり",
                "例外監視",
                "  コンソールへ(9＜「10」)を表示して改行する",
                "発生した場合",
                "  コンソールへエラー情報のメッセージを表示して改行する",
                "監視終わり"));
        }

        [Theory]
        [InlineData("回数は、0\n窓は、ウィンドウ\n窓の内容を「画面」とする\n窓を表示する\n窓を閉じる\nコンソールへ「開いている」を表示して改行する\n窓を閉じる\n" +
            "窓が閉じる時の手順\n  回数を回数+1とする\n  コンソールへ発生元の内容を表示して改行する\n  もし回数が1ならば\n    この時のキャンセルを真にする\n  もし終わり\n終わり",
            "画面\n開いている\n画面\n")]
        [InlineData("例外監視\n  数は、1÷0\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり", "127\n")]
        // この時 outside an event procedure (as in 発生した場合) is nothing: its 番号 is the error 「Zの番号」 of a Z that is 無 gives (was #901, a stack overflow).
        [InlineData("例外監視\n  コンソールへこの時の番号を表示する\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり", "127\n")]
        public void SpecialVariables_この時And発生元InAnEventProcedureAndエラー情報InA例外監視Handler(string script, string expected)
        {
            // The names were the lost string-table entries behind the special-variable token (「この時のキャンセル」 was #130).
            Assert.StartsWith(expected, Run(script));
        }

        [Fact]
        public void ValuesEmbeddedInATextWithSquareBrackets()
        {
            Assert.StartsWith("値は5です\n10と5!\n", Run(
                "Aは、5",
                "コンソールへ「値は[A]です」を表示して改行する",
                "コンソールへ「[A×2]と[A]」&「!」を表示して改行する"));
        }

        [Fact]
        public void AClauseEndingInてRunsFirstAndその値IsそれOfTheNext()
        {
            // The clause before 「、」 never ran: 「3を倍にして、…」 printed an empty line, and the chain of three printed nothing.
            Assert.StartsWith("倍:3\n6\n倍:5\n倍:10\n20\n", Run(
                "3を倍にして、コンソールへそれを表示して改行する",
                "5を倍にして、それを倍にして、コンソールへそれを表示して改行する",
                "【X】を倍にする手順",
                "  コンソールへ「倍:」&Xを表示して改行する",
                "  X×2を返す",
                "終わり"));
        }

        [Fact]
        public void AConditionAfterAClauseInてRunsTheClauseFirst()
        {
            // 「…して、それが6なら」 never ran the clause, so それ was empty and the condition failed.
            Assert.StartsWith("はい\nいいえ\n", Run(
                "もし1.5を倍にして、それが3なら",
                "  コンソールへ「はい」を表示して改行する",
                "もし終わり",
                "もし3を倍にして、それが7なら",
                "  コンソールへ「違う」を表示して改行する",
                "他なら",
                "  コンソールへ「いいえ」を表示して改行する",
                "もし終わり",
                "【X】を倍にする手順",
                "  X×2を返す",
                "終わり"));
        }

        // A comparison on それ after a clause in て (a 複文条件句 or an operator) never ran the clause: それ stayed empty and the condition failed.
        [Theory]
        [InlineData("7を倍にして、それが10より大きい")]
        [InlineData("7を倍にして、それが15以上でない")]
        [InlineData("7を倍にして、それ>10")]
        public void AComparisonAfterAClauseInてRunsTheClauseFirst(string condition)
        {
            Assert.StartsWith("はい\n", Run(
                "もし" + condition + "なら",
                "  コンソールへ「はい」を表示して改行する",
                "もし終わり",
                "【X】を倍にする手順",
                "  X×2を返す",
                "終わり"));
        }

        [Fact]
        public void AColonCallInAClauseInてEndsAtThatClause()
        {
            // The call after ： took the rest of the line: the condition was #127 and neither branch ran, the statement #118.
            Assert.StartsWith("はい\n36\n", Run(
                "計算機とは",
                "  【X】を二乗する手順",
                "    X×Xを返す",
                "  終わり",
                "終わり",
                "機械は、計算機",
                "もし機械：6を二乗して、それが30より大きいなら",
                "  コンソールへ「はい」を表示して改行する",
                "他なら",
                "  コンソールへ「いいえ」を表示して改行する",
                "もし終わり",
                "機械：6を二乗して、コンソールへそれを表示して改行する"));
        }

        [Fact]
        public void AColonCallAfterAClauseInてTakesTheWordBeforeTheColonAsItsReceiver()
        {
            // The receiver was taken as 「3を倍にして、機械」: #119, and nothing was printed.
            Assert.StartsWith("36\n16\n", Run(
                "計算機とは",
                "  【X】を二乗する手順",
                "    X×Xを返す",
                "  終わり",
                "終わり",
                "機械は、計算機",
                "【X】を倍にする手順",
                "  X×2を返す",
                "終わり",
                "3を倍にして、機械：それを二乗する",
                "コンソールへそれを表示して改行する",
                "機械：2を二乗して、機械：それを二乗して、コンソールへそれを表示して改行する"));
        }

        [Fact]
        public void AColonCallInAComplementTakesTheWordBeforeTheColonAsItsReceiver()
        {
            // The receiver was taken as 「コンソールへ機械」: #119, and nothing was printed.
            Assert.StartsWith("36\n2.25\n", Run(
                "計算機とは",
                "  【X】を二乗する手順",
                "    X×Xを返す",
                "  終わり",
                "終わり",
                "機械は、計算機",
                "コンソールへ機械：6を二乗したものを表示して改行する",
                "コンソールへ機械：1.5を二乗したものを表示して改行する"));
        }

        [Fact]
        public void AColonCallComparedInAConditionEndsAtItsValue()
        {
            // The comparison was taken into the call after ：: #127 and neither branch ran.
            Assert.StartsWith("はい\n", Run(
                "計算機とは",
                "  【X】を二乗する手順",
                "    X×Xを返す",
                "  終わり",
                "終わり",
                "機械は、計算機",
                "もし機械：6を二乗したものが36なら",
                "  コンソールへ「はい」を表示して改行する",
                "他なら",
                "  コンソールへ「いいえ」を表示して改行する",
                "もし終わり"));
        }

        [Fact]
        public void AColonCallBeforeを返すEndsAtItsValue()
        {
            // 返す was taken as the receiver's procedure: #118, and the procedure went on to 「返さず」 and 5.
            Assert.StartsWith("36\n", Run(
                "計算機とは",
                "  【X】を二乗する手順",
                "    X×Xを返す",
                "  終わり",
                "終わり",
                "機械は、計算機",
                "コンソールへ機械を試したものを表示して改行する",
                "【M】を試す手順",
                "  M：6を二乗したものを返す",
                "  コンソールへ「返さず」を表示して改行する",
                "  5を返す",
                "終わり"));
        }

        [Fact]
        public void AClauseInてGivingNoValueRunsBeforeAConditionOnIt()
        {
            // Before 「…が3以上なら」 the clause ran as a value: #109 (追加 gives none), no branch ran and 一覧 stayed {3,4}.
            Assert.StartsWith("はい\n{3,4,5}\n", Run(
                "一覧は、{3,4}",
                "もし一覧へ5を加えて、一覧の個数が3以上なら",
                "  コンソールへ「はい」を表示して改行する",
                "もし終わり",
                "コンソールへ一覧を表示して改行する"));
        }

        [Fact]
        public void AClauseInてRunsWhatTheSameWordsRunAsAStatement()
        {
            // 「一覧へ5を加えて、…」 ran 追加したもの, which leaves 一覧 as it was, where the statement runs 追加.
            Assert.StartsWith("はい\n{3,4,5}\n", Run(
                "一覧は、{3,4}",
                "もし一覧へ5を加えて、一覧の個数が3なら",
                "  コンソールへ「はい」を表示して改行する",
                "もし終わり",
                "コンソールへ一覧を表示して改行する"));
        }

        [Fact]
        public void AClauseInてRunsBeforeAReservedVerb()
        {
            // The clause before 返す or 抜ける was dropped: the procedure returned nothing and the loop printed nothing.
            Assert.StartsWith("6\n1後\n", Run(
                "【X】を倍にする手順",
                "  X×2を返す",
                "終わり",
                "【X】を試す手順",
                "  Xを倍にして、それを返す",
                "終わり",
                "コンソールへ3を試したものを表示して改行する",
                "iへ1から3まで繰り返す",
                "  コンソールへiを表示して、抜ける",
                "繰り返し終わり",
                "コンソールへ「後」を表示して改行する"));
        }

        [Fact]
        public void AComplementLeftOutAfterAClauseInてTakesItsValue()
        {
            // The missing を was not filled: 「…、コンソールへ表示して改行する」 threw for it, 「…、倍にする」 ran with nothing (#130).
            Assert.StartsWith("6\n5\n20\n", Run(
                "3を倍にして、コンソールへ表示して改行する",
                "2.5を倍にして、コンソールへ表示して改行する",
                "5を倍にして、倍にして、コンソールへ表示して改行する",
                "【X】を倍にする手順",
                "  X×2を返す",
                "終わり"));
        }

        [Theory]
        // A field never set reads as nothing from outside its object (was #901, the field not found).
        [InlineData("犬とは\n  +年\n  +名前\n終わり\nポチは、犬\nコンソールへ「[」&ポチの年&「]」を表示して改行する\n", "[]\n")]
        // 「+値=5」 and 「+率=2.5」 start each object's fields (the value written was never given to the object).
        [InlineData("箱とは\n  +値=5\n  +率=2.5\n  見る手順\n    コンソールへ値&「/」&率を表示して改行する\n  終わり\n終わり\n" +
            "Xは、箱\nX:見る\nコンソールへXの値を表示して改行する\n", "5/2.5\n5\n")]
        // 「足は、4」 in a 種類 starts the field of each object, an inheriting one's too, as in script_full.exe (was nothing: 「見る:」, 「本」).
        [InlineData("動物とは\n  足は、4\n  見る手順\n    コンソールへ「見る:」&足を表示して改行する\n  終わり\n終わり\n犬とは\n  動物を継承する\n終わり\n" +
            "ポチは、犬\nポチ:見る\nコンソールへポチの足&「本」を表示して改行する\n", "見る:4\n4本\n")]
        public void AFieldReadsItsStartingValueOrNothing(string script, string expected)
        {
            Assert.StartsWith(expected, LauncherProcess.Run(script, timeoutSeconds: 30));
        }

        [Fact]
        public void 継承元CallsTheInheritedProcedureThatTheKindOverrides()
        {
            // 「継承元：説明する」 in 犬's own 説明する was #119: the pronoun 継承元 had no value.
            Assert.StartsWith("動物\n犬\n", Run(
                "動物とは",
                "  説明する手順",
                "    コンソールへ「動物」を表示して改行する",
                "  終わり",
                "終わり",
                "犬とは",
                "  動物を継承する",
                "  説明する手順",
                "    継承元：説明する",
                "    コンソールへ「犬」を表示して改行する",
                "  終わり",
                "終わり",
                "ポチは、犬",
                "ポチ：説明する"));
        }

        [Fact]
        public void AVariableAfterのSetsTheKeyItHoldsInA辞書()
        {
            // 「記録のKをVとする」 was #901 (辞書 has no member K), though 「記録のK」 reads the key K holds.
            Assert.StartsWith("5\n", Run(
                "記録は、辞書",
                "Kは、「a」",
                "記録のKを5とする",
                "コンソールへ記録の「a」を表示して改行する"));
        }

        [Fact]
        public void AProcedureWithNoReturnValueLeavesそれ()
        {
            // それ was emptied by 休む (the designer's 「ピクチャー1を初期化開始する」 then 「それの位置と大きさを…」 stopped).
            Assert.StartsWith("[6]\n", Run(
                "3を倍にする",
                "休む",
                "コンソールへ「[」&それ&「]」を表示して改行する",
                "【X】を倍にする手順",
                "  X×2を返す",
                "終わり",
                "休む手順",
                "終わり"));
        }

        [Fact]
        public void ATextThatHoldsANumberIsComputedAsThatNumber()
        {
            // －, ×, ÷, ／, ％ and ^ took numbers only: 「「170」÷100」 and a text box's 「欄の内容÷100」 were #130. ＋ still joins.
            Assert.StartsWith("1.7\n861\n169\n1.7\n1.5\n8\n1.7\n1701\n捕捉\n", Run(
                "コンソールへ「170」÷100を表示して改行する",
                "コンソールへ「430.5」×2を表示して改行する",
                "コンソールへ「170」－1を表示して改行する",
                "sは、「170」",
                "コンソールへs／100を表示して改行する",
                "コンソールへ「7.5」％2を表示して改行する",
                "コンソールへ「2」^3を表示して改行する",
                "欄は、テキスト",
                "欄の内容を「170」とする",
                "コンソールへ欄の内容÷100を表示して改行する",
                "コンソールへ「170」＋1を表示して改行する",
                "例外監視",
                "  コンソールへ「たくさん」÷2を表示して改行する",
                "発生した場合",
                "  コンソールへ「捕捉」を表示して改行する",
                "監視終わり"));
        }

        [Fact]
        public void AVariableGivenATextThatHoldsANumberIsIncreasedByThatNumber()
        {
            // 増やす, 減らす, 足す and 引く on a variable given a text were #115 (文字列, x, 倍浮動小数) and left it 「5」; it holds the new number's text, as in x_full.exe.
            Assert.StartsWith("8/3/7.5/171/81\n", Run(
                "xは、「5」",
                "xを3だけ増やす",
                "yは、「5」",
                "yを2だけ減らす",
                "zは、「10」",
                "zから2.5を引く",
                "wは、「１７０」",
                "wへ1を足す",
                "コンソールへx&「/」&y&「/」&z&「/」&w&「/」&x＋1を表示して改行する"));
        }

        [Fact]
        public void WholeNumbersPast2To53KeepTheirLastDigitInArithmetic()
        {
            // ＋, －, ×, ％ counted whole numbers through double: 9007199254740993－9007199254740992 and 9007199254740993％2 were 0.
            Assert.StartsWith("1/1/9007199254740992/9007199254740995/9007199254740993000/4.5035996273705E+15/1.5\n", Run(
                "Nは、9007199254740993",
                "コンソールへ9007199254740993－9007199254740992&「/」&9007199254740993％2&「/」&N－1&「/」&N＋2&「/」&N×1000&「/」&N÷2&「/」&7.5％2を表示して改行する"));
        }

        [Fact]
        public void WholeNumbersPast2To53KeepTheirLastDigitInComparisonsAndTheMinusSign()
        {
            // Comparisons and － counted whole numbers through double: 9007199254740993 was 9007199254740992, and －N -9007199254740992.
            Assert.StartsWith("違う/大きい/-9007199254740993\n", Run(
                "Nは、9007199254740993",
                "もしNが9007199254740992なら",
                "  コンソールへ「同じ」を表示する",
                "他なら",
                "  コンソールへ「違う」を表示する",
                "もし終わり",
                "もしN＞9007199254740992なら",
                "  コンソールへ「/大きい」を表示する",
                "もし終わり",
                "コンソールへ「/」&－Nを表示して改行する"));
        }
    }
}
