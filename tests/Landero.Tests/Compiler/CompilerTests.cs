using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Landero.Tests.Compiler
{
    /// <summary>
    /// Compiles scripts with the example program (examples/LanderoCompile: `mono bin/LanderoCompile.exe
    /// x.rdr` writes x.exe, x_full.exe and x.dll beside the script) and runs what it made.
    /// </summary>
    public class CompilerTests
    {
        /// <summary>
        /// A 種類 with two fields and procedures with and without arguments, every loop form, もし and 「XをYとする」;
        /// 例外監視, procedures of text with measure words, nouns and それ, an ordinal, a field a procedure makes;
        /// 例外監視 in もし whose handler reads the error's number (エラー情報).
        /// </summary>
        const string Script =
            "合計を0とする\n" +
            "iへ1から5まで繰り返す\n" +
            "  もしiが3なら\n" +
            "    続ける\n" +
            "  もし終わり\n" +
            "  合計を合計+iとする\n" +
            "繰り返し終わり\n" +
            "3回繰り返す\n" +
            "  合計を合計+1とする\n" +
            "繰り返し終わり\n" +
            "合計が20未満の間繰り返す\n" +
            "  合計を合計+4とする\n" +
            "繰り返し終わり\n" +
            "数を3とする\n" +
            "数が24になるまで繰り返す\n" +
            "  数を数×2とする\n" +
            "繰り返し終わり\n" +
            "繰り返す\n" +
            "  数を数+1とする\n" +
            "  もし数が26なら\n" +
            "    抜ける\n" +
            "  他でもし数が25なら\n" +
            "    コンソールへ「二十五」を表示して改行する\n" +
            "  他なら\n" +
            "    数を数+0とする\n" +
            "  もし終わり\n" +
            "繰り返し終わり\n" +
            "もし数>25なら\n" +
            "  コンソールへ「大」を表示して改行する\n" +
            "もし終わり\n" +
            "｛1,2｝をそれぞれ繰り返す\n" +
            "  合計を合計+それとする\n" +
            "繰り返し終わり\n" +
            "コンソールへ合計&「,」&数&「,」&(合計と数を合わせたもの)を表示して改行する\n" +
            "ミケは猫\n" +
            "ミケの名前を「ミケ」とする\n" +
            "ミケ:鳴く\n" +
            "ミケ:2だけ鳴く\n" +
            "ミケ:「魚」を食べる\n" +
            "コンソールへミケの満腹を表示して改行する\n" +
            "例外監視\n" +
            "  コンソールへ1÷0を表示して改行する\n" +
            "発生した場合\n" +
            "  コンソールへ「捕捉」を表示して改行する\n" +
            "監視終わり\n" +
            "文は、「abcdef」\n" +
            "コンソールへ文から3文字先頭から取り出したものを表示して改行する\n" +
            "コンソールへ文から「c」の個数を表示して改行する\n" +
            "数列は、｛5,6,7｝\n" +
            "コンソールへ数列の2番目を表示して改行する\n" +
            "もし数列の2番目が6なら\n" +
            "  例外監視\n" +
            "    数列から9を消したもの\n" +
            "  発生した場合\n" +
            "    コンソールへエラー情報の番号を表示して改行する\n" +
            "  監視終わり\n" +
            "もし終わり\n" +
            "文から「c」を「x」へ置換する\n" +
            "コンソールへそれを表示して改行する\n" +
            "ミケ:着飾る\n" +
            "コンソールへミケの名札を表示して改行する\n" +
            "【A】と【B】を合わせる手順\n" +
            "  A+B+1を返す\n" +
            "終わり\n" +
            "猫とは\n" +
            "  +名前\n" +
            "  +満腹\n" +
            "  着飾る手順\n" +
            "    名札は「首輪」\n" +
            "  終わり\n" +
            "  鳴く手順\n" +
            "    コンソールへ名前&「がにゃあ」を表示して改行する\n" +
            "  終わり\n" +
            "  【回数】だけ鳴く手順\n" +
            "    回数回繰り返す\n" +
            "      鳴く\n" +
            "    繰り返し終わり\n" +
            "  終わり\n" +
            "  【物】を食べる手順\n" +
            "    コンソールへ名前&「が」&物&「を食べた」を表示して改行する\n" +
            "    満腹を1とする\n" +
            "  終わり\n" +
            "終わり\n";

        /// <summary>What the script prints when the Launcher runs it (the Launcher may add X warnings on stderr after it).</summary>
        const string Printed = "二十五\n大\n26,26,53\nミケがにゃあ\nミケがにゃあ\nミケがにゃあ\nミケが魚を食べた\n1\n捕捉\nabc\n1\n6\n103\nabxdef\n首輪\n";

        /// <summary>
        /// A 種類 inheriting ウィンドウ: the window's own 内容 read in its procedure and from the main code, a field its procedure makes,
        /// and the window's own 大きさ (a Size prints as the Launcher prints it).
        /// </summary>
        const string WindowScript =
            "メイン画面を画面として作る\n" +
            "画面:初期化する\n" +
            "画面の内容を「窓」とする\n" +
            "コンソールへ画面の内容を表示して改行する\n" +
            "コンソールへ画面の題名を表示して改行する\n" +
            "コンソールへ画面の大きさを表示して改行する\n" +
            "画面を閉じる\n" +
            "メイン画面とは\n" +
            "  ウィンドウを継承する\n" +
            "  初期化する手順\n" +
            "    コンソールへ内容を表示して改行する\n" +
            "    題名は「題」\n" +
            "  終わり\n" +
            "終わり\n";

        /// <summary>
        /// A 種類 object handed to a procedure: its two fields read and one set, its procedures called without and with a value and one named
        /// noun and verb (明細を出す, on a loop element too); the text 「」; ＋ on values of no known type joins texts; texts holding brackets.
        /// </summary>
        const string HandedScript =
            "棚は本棚\n" +
            "棚の題を「本」とする\n" +
            "棚の冊数を3とする\n" +
            "棚を見せる\n" +
            "｛棚｝をそれぞれ繰り返す\n" +
            "  それ:明細を出す\n" +
            "繰り返し終わり\n" +
            "コンソールへ「<」&「」&「>」を表示して改行する\n" +
            "コンソールへ(「あ」と「い」を連ねたもの)を表示して改行する\n" +
            "名は「太郎」\n" +
            "コンソールへ「こんにちは[名]さん」を表示して改行する\n" +
            "コンソールへ「値段 [税込」を表示して改行する\n" +
            "【A】と【B】を連ねる手順\n" +
            "  A+Bを返す\n" +
            "終わり\n" +
            "【物】を見せる手順\n" +
            "  コンソールへ物の題&「,」&物の冊数を表示して改行する\n" +
            "  物:報告する\n" +
            "  物:2だけ足す\n" +
            "  物の冊数を0とする\n" +
            "  物:明細を出す\n" +
            "終わり\n" +
            "本棚とは\n" +
            "  +題\n" +
            "  +冊数\n" +
            "  報告する手順\n" +
            "    コンソールへ題&「が」&冊数&「冊」を表示して改行する\n" +
            "  終わり\n" +
            "  【数】だけ足す手順\n" +
            "    コンソールへ冊数+数を表示して改行する\n" +
            "  終わり\n" +
            "  明細を出す手順\n" +
            "    コンソールへ「明細」&冊数を表示して改行する\n" +
            "  終わり\n" +
            "終わり\n";

        /// <summary>
        /// Window controls made in the main code (the programs carry WinControl without 「window」): properties read by name,
        /// held in a variable and joined, print as the Launcher prints them; the window a button is on (親) is read through;
        /// a button made by 「ボタン2は、ボタン」 answers a click with its procedure, which reads the button as 発生元.
        /// </summary>
        [Theory]
        [InlineData(".exe")]
        [InlineData("_full.exe")]
        public void CompiledControls_PrintWhatTheLauncherPrints(string made)
        {
            string script = Compile("controls",
                "ウィンドウを窓として作る\n" +
                "ボタンをボタン1として作る\n" +
                "窓へボタン1を貼る\n" +
                "大きさは、ボタン1の大きさ\n" +
                "コンソールへ大きさ&「,」&窓の大きさを表示して改行する\n" +
                "コンソールへボタン1の親の内容を表示して改行する\n" +
                "ボタン2は、ボタン\n" +
                "ボタン2の内容を「二」とする\n" +
                "ボタン2:クリックする\n" +
                "窓を閉じる\n" +
                "ボタン2がクリックされた時の手順\n" +
                "  コンソールへ発生元の内容を表示して改行する\n" +
                "終わり\n", out _);
            Assert.StartsWith("{75,23},{300,300}\nウィンドウ\n二\n", LauncherProcess.RunFile(script));
            Assert.StartsWith("{75,23},{300,300}\nウィンドウ\n二\n", LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made));
        }

        /// <summary>Writes the script into a new folder and compiles it; gives the script's path and what the compiler printed.</summary>
        internal static string Compile(string name, string text, out string printed, string arguments = "")
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name + ".rdr");
            File.WriteAllText(path, text, new UTF8Encoding(false));
            printed = LauncherProcess.RunFile(path, program: "LanderoCompile.exe", timeoutSeconds: 180, arguments: arguments);
            return path;
        }

        /// <summary>
        /// A write (a mail's 保存) is refused, #901, in both programs compiled without the developer's phrase
        /// (script_full.exe was a NullReferenceException), and done in both compiled with the phrase LanderoCompile is given.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("console 開発者")]
        public void Write_IsDoneOnlyWithTheDevelopersPhrase(string arguments)
        {
            string script = Compile("write",
                "手紙は、メール管理で「Subject: x」を解析したもの\n" +
                "例外監視\n" +
                "  手紙を「解析.eml」へ保存する\n" +
                "発生した場合\n" +
                "  コンソールへエラー情報の番号&「/」&エラー情報のメッセージを表示して改行する\n" +
                "監視終わり\n" +
                "コンソールへ「済」を表示して改行する\n", out _, arguments);
            string written = Path.Combine(Path.GetDirectoryName(script), "解析.eml");
            foreach (string made in new[] { ".exe", "_full.exe" })
            {
                File.Delete(written);
                string printed = LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made);
                if (arguments == "")
                {
                    Assert.StartsWith("901/", printed);
                    Assert.Contains("Write: 解析.eml", printed);
                    Assert.False(File.Exists(written));
                }
                else
                {
                    Assert.StartsWith("済\n", printed);
                    Assert.True(File.Exists(written));
                }
            }
        }

        /// <summary>A member read from nothing (the BCC宛先 of a mail without that header, the 幅 of 画 whose 画像(…) failed) or set on it (the ポート
        /// of an SFTPクライアント(…) that failed) is error 119, reported and passed over, in script_full.exe as in the Launcher (was a
        /// NullReferenceException with its stack trace; for 画 and S #901).</summary>
        [Fact]
        public void MemberOfNothing_IsError119InTheFullProgram()
        {
            string script = Compile("nothing", "手紙は、メール管理で「Subject: x」を解析したもの\nコンソールへ手紙のBCC宛先の個数を表示して改行する\n" +
                "画は、画像(「無い.png」)\nコンソールへ画の幅を表示して改行する\nSは、SFTPクライアント(「h」,「u」,「p」,「無い.pem」)\nSのポートを22とする\n" +
                "コンソールへ「続き」を表示して改行する\n", out _);

            string printed = LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + "_full.exe");
            Assert.Contains("エラー:#119 手紙のBCC宛先\n", printed);
            Assert.Contains("エラー:#119 画\n", printed);
            Assert.Contains("エラー:#119 S\n", printed);
            Assert.Contains("続き\n", printed);
        }

        /// <summary>A folder is made and deleted in script_full.exe as in the Launcher (フォルダ操作 was given no host there: a NullReferenceException).</summary>
        [Fact]
        public void Folder_IsMadeAndDeletedInTheFullProgram()
        {
            string script = Compile("folder", "「甲」というフォルダを「」へ作成する\nもし「甲」というフォルダが存在するなら\n  コンソールへ「有」を表示して改行する\nもし終わり\n" +
                "「甲」というフォルダを削除する\nもし「甲」というフォルダが存在しないなら\n  コンソールへ「無」を表示して改行する\nもし終わり\n", out _, "console 開発者");
            Assert.StartsWith("有\n無\n", LauncherProcess.RunFile(script));
            Assert.StartsWith("有\n無\n", LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + "_full.exe"));
        }

        /// <summary>The programs with a window may add X warnings on stderr after what they print.</summary>
        [Theory]
        [InlineData("calc", ".exe")]
        [InlineData("calc", "_full.exe")]
        [InlineData("window", ".exe")]
        [InlineData("window", "_full.exe")]
        [InlineData("handed", "_full.exe")]
        public void CompiledProgram_PrintsWhatTheLauncherPrints(string name, string made)
        {
            string printed = name == "calc" ? Printed : name == "window" ? "ウィンドウ\n窓\n題\n{300,300}\n" : "本,3\n本が3冊\n5\n明細0\n明細0\n<>\nあい\nこんにちは太郎さん\n値段 [税込\n";
            string script = Compile(name, name == "calc" ? Script : name == "window" ? WindowScript : HandedScript, out _);
            Assert.StartsWith(printed, LauncherProcess.RunFile(script));
            Assert.StartsWith(printed, LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made));
        }

        /// <summary>script_full.exe gives what the Launcher gives.</summary>
        // A procedure in negative form, of the library and the script's own, as a value and in もし, gives the opposite truth (the result was negated only
        // where a 真偽値 was expected of a procedure giving one: ×, 数字でない, ×, ○, True, 偶).
        [InlineData("Xは、「ab」が数字でない\nコンソールへXを表示して改行する\nもし「12」が数字でないなら\n  コンソールへ「数字でない」を表示して改行する\n他なら\n  コンソールへ「数字」を表示して改行する\nもし終わり\n" +
            "Xは、「b」が「a」より若くない\nコンソールへXを表示して改行する\nA={5,6}\nXは、Aへ5が存在しない\nコンソールへXを表示して改行する\nXは、4を検査しない\nコンソールへXを表示して改行する\n" +
            "もし3を検査しないなら\n  コンソールへ「奇」を表示して改行する\n他なら\n  コンソールへ「偶」を表示して改行する\nもし終わり\n【N】を検査する手順\n  もしNが4なら\n    真を返す\n  もし終わり\n  偽を返す\n終わり\n",
            "○\n数字\n○\n×\n×\n奇\n")]
        [Theory]
        // Fields the 種類's own procedures type (文字列, 数値) set in a procedure the object is handed to (was ArgumentException in RdrCallSite.SetValue).
        [InlineData("箱は容器\n箱の重さを0とする\n箱の名を「A」とする\n箱:3を足す\n箱を量る\nコンソールへ「量った後:」&箱の重さ&「/」&箱の名を表示して改行する\n【器】を量る手順\n  器の名を「B箱」とする\n  器の重さを7とする\n終わり\n" +
            "容器とは\n  +重さ\n  +名\n  【数】を足す手順\n    重さを重さ+数とする\n    名を名&「+」とする\n  終わり\n終わり\n", "量った後:7/B箱\n")]
        // Fields set on a loop element in the main code (were lost: 9/100/).
        [InlineData("梨は商品\n梨の在庫を9とする\n梨の単価を100とする\n並びは{梨}\n並びのすべての品について繰り返す\n  品の在庫を品の在庫+2とする\n  品の単価を99.5とする\n  品の品名を「洋梨」とする\n繰り返し終わり\n" +
            "コンソールへ梨の在庫&「/」&梨の単価&「/」&梨の品名を表示して改行する\n商品とは\n  +在庫\n  +単価\n  +品名\n終わり\n", "11/99.5/洋梨\n")]
        // A typed field set through an element of a 辞書 or an array with a value of another type is #115 and kept; a fitting value is set (x_full.exe converted: 4, 2).
        [InlineData("表は、辞書\n表(「b」)は、点()\n例外監視\n  表(「b」)の値を4.5とする\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n" +
            "L={点()}\n例外監視\n  L(1)の値を「7」とする\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\nL(1)の名を「x」とする\n" +
            "コンソールへ表(「b」)の値&「/」&L(1)の値&L(1)の名を表示して改行する\nL(1)の値を8とする\nコンソールへL(1)の値を表示して改行する\n点とは\n  +値=0\n  +名\n終わり\n", "115\n115\n0/0x\n8\n")]
        // A typed field counted by a fraction with 増やす or 減らす (its object typed, or in its own procedure) is #115 and kept; by a whole number counted (x_full.exe rounded: 6/-4).
        [InlineData("甲は、品()\n甲の数を3とする\n例外監視\n  甲の数を0.5だけ増やす\n発生した場合\n  コンソールへエラー情報の番号&「:」を表示する\n監視終わり\n" +
            "例外監視\n  甲の値を1.5だけ減らす\n発生した場合\n  コンソールへエラー情報の番号&「:」を表示する\n監視終わり\n例外監視\n  甲:足す\n発生した場合\n" +
            "  コンソールへエラー情報の番号&「:」を表示する\n監視終わり\n甲の数を2だけ増やす\n甲の値を2だけ減らす\nコンソールへ甲の数&「/」&甲の値を表示して改行する\n" +
            "品とは\n  +数:整数\n  +値=0\n  足す手順\n    数を0.5だけ増やす\n  終わり\n終わり\n", "115:115:115:5/-2\n")]
        // A 種類's procedure called on a number handed to a procedure is error 118 (was SIGSEGV).
        [InlineData("例外監視\n  7を棚卸しする\n発生した場合\n  コンソールへエラー情報の番号&「/」&エラー情報の行番号を表示して改行する\n監視終わり\n" +
            "【物】を棚卸しする手順\n  物:在庫を数える\n終わり\n商品とは\n  +在庫\n  在庫を数える手順\n    コンソールへ在庫を表示して改行する\n  終わり\n終わり\n", "118/7\n")]
        // A 種類's procedure calling itself stops at the interpreter's depth (#120), in 例外監視 its 999th call giving nothing (x_full.exe: a stack overflow, hanging in 例外監視).
        [InlineData("N=0\n箱は容器\n例外監視\n  箱:数える\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\nコンソールへNを表示して改行する\n" +
            "容器とは\n  数える手順\n    N=N+1\n    数える\n  終わり\n終わり\n", "998\n")]
        // エラー情報 of 7÷0 and of a field set on a text: their numbers and lines (were 0/0, and no error).
        [InlineData("文は「abc」\n例外監視\n  コンソールへ7÷0を表示して改行する\n発生した場合\n  コンソールへエラー情報の番号&「/」&エラー情報の行番号を表示して改行する\n監視終わり\n" +
            "例外監視\n  文の重さを3とする\n発生した場合\n  コンソールへエラー情報の番号&「/」&エラー情報の行番号を表示して改行する\n監視終わり\n", "127/3\n901/8\n")]
        // The file of a caught error is the script's name (was empty).
        [InlineData("例外監視\n  Xは、4÷0\n発生した場合\n  コンソールへエラー情報のファイル&「/」&エラー情報の番号を表示して改行する\n監視終わり\n", "full/127\n")]
        // A division by zero as a statement of its own is error 2, in a phrase of another statement 127 (was 127 for both).
        [InlineData("例外監視\n  1÷0\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n" +
            "例外監視\n  X=1÷0\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "2\n127\n")]
        // A field set on a number is error 901, as on a text (was passed over: 後).
        [InlineData("N=5\n例外監視\n  Nの重さを3とする\n  コンソールへ「後」を表示して改行する\n発生した場合\n  コンソールへエラー情報の番号&「/」&エラー情報の行番号を表示して改行する\n監視終わり\n", "901/3\n")]
        // A fraction added to a whole number is kept, in the variable and in a sum with it (were 12, 7, 8).
        [InlineData("Nは、12\nNを0.25だけ増やす\nコンソールへNを表示して改行する\nNを5だけ減らす\nコンソールへNを表示して改行する\nコンソールへN+1を表示して改行する\n", "12.25\n7.25\n8.25\n")]
        // 増やす and 減らす with no amount (増やす takes its number by reference: was InvalidProgramException before the first line).
        [InlineData("体温は、36.5\n体温を増やす\nコンソールへ体温を表示して改行する\n体温を減らす\n体温を減らす\nコンソールへ体温を表示して改行する\n", "37.5\n35.5\n")]
        // 増やす with no amount on a variable given a text that holds a number (was a NullReferenceException: the text gave no 数値).
        [InlineData("zは、「5」\nzを増やす\nコンソールへz&「/」&z＋1を表示して改行する\n", "6/61\n")]
        // 増やす and 減らす on a value typed only when run, an element and an untyped parameter, with and without an amount, count it as a number and
        // store it back (were unchanged: 「適切な手順が見つかりません」 unlinked, a NullReferenceException as a プログレスバー linked with an amount).
        [InlineData("A={2.5,1}\nAの1を増やす\nB={2.5,1}\nBの1を2だけ増やす\nC={2,1}\nC(2)を減らす\nコンソールへA&B&Cを表示して改行する\n5を試す\n" +
            "【値】を試す手順\n  値を増やす\n  コンソールへ値&「,」を表示する\n  値を2だけ増やす\n  コンソールへ値を表示して改行する\n終わり\n", "{3.5,1}{4.5,1}{2,0}\n6,8\n")]
        // 消す on an array a plug-in gave (lines of a text) removes the element in place, 消したもの gives a new array (x_full.exe called 消したもの for both: {a,b,c}).
        [InlineData("一覧は、「a\nb\nc」の行区切り\n残りは、一覧から1を消したもの\n一覧から1番目を消す\nコンソールへ残り&「/」&一覧を表示して改行する\n", "{b,c}/{b,c}\n")]
        // A counter by a fraction counts in the decimals written (were -2.77555756156289E-17 for 0, and the end value 1 left out).
        [InlineData("iへ-0.5から1まで0.1ずつ繰り返す\n  コンソールへi&「,」を表示する\n繰り返し終わり\nコンソールへ「」を表示して改行する\n", "-0.5,-0.4,-0.3,-0.2,-0.1,0,0.1,0.2,0.3,0.4,0.5,0.6,0.7,0.8,0.9,1,\n")]
        // A counter the body sets, whole and fractional, moves the loop on from that value (was ignored: 1,2,3,4,5, and 1,1.5,2,2.5,3).
        [InlineData("nへ1から5まで繰り返す\n  コンソールへn&「,」を表示する\n  もしnが2なら\n    nは、4\n  もし終わり\n繰り返し終わり\n" +
            "iへ1から3まで0.5ずつ繰り返す\n  コンソールへi&「,」を表示する\n  もしiが1.5なら\n    iは、2.5\n  もし終わり\n繰り返し終わり\nコンソールへ「」を表示して改行する\n", "1,2,5,1,1.5,3,\n")]
        // A text as a loop's step: one that holds no number is #130, one that holds a fraction counts by it (both stepped by 0 for ever: 1,1,…, 0,0,…).
        [InlineData("sは、「たくさん」\n例外監視\n  mへ1から3までsずつ繰り返す\n    コンソールへmを表示して改行する\n  繰り返し終わり\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n" +
            "iへ0から1まで「0.25」ずつ繰り返す\n  コンソールへi&「,」を表示する\n繰り返し終わり\nコンソールへ「」を表示して改行する\n", "130\n0,0.25,0.5,0.75,1,\n")]
        // A text as a loop's count: one that holds no number is #130, one that holds a number counts by it (「三」 was #901, 「2.5」 a FormatException).
        [InlineData("例外監視\n  「三」回繰り返す\n    コンソールへ「x」を表示して改行する\n  繰り返し終わり\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n" +
            "「2」回繰り返す\n  コンソールへ「y」を表示する\n繰り返し終わり\n「2.5」回繰り返す\n  コンソールへ「z」を表示する\n繰り返し終わり\nコンソールへ「」を表示して改行する\n", "130\nyyzz\n")]
        // A loop's end held by a parameter of no kind: a text that holds no number is #130, a number counts to it (「たくさん」 was #901).
        [InlineData("例外監視\n  「たくさん」まで数える\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n「2.5」まで数える\n3まで数える\n" +
            "【終わり】まで数える手順\n  iへ1から終わりまで繰り返す\n    コンソールへiを表示する\n  繰り返し終わり\n  コンソールへ「」を表示して改行する\n終わり\n", "130\n12\n123\n")]
        // A loop from a parameter of no kind given a fraction counts in fractions, a whole one in wholes (x_full.exe counted from it rounded: 0,1,2,3, and 2,3,).
        [InlineData("0.5から数える\n「1.5」から数える\n1から数える\n【S】から数える手順\n  iへSから3まで繰り返す\n    コンソールへi&「,」を表示する\n  繰り返し終わり\n  コンソールへ「」を表示して改行する\n終わり\n", "0.5,1.5,2.5,\n1.5,2.5,\n1,2,3,\n")]
        // An each loop whose body adds to its array goes over the elements it had (was InvalidOperationException "Collection was modified").
        [InlineData("A={1,2,3}\nAのすべての値について繰り返す\n  コンソールへ値&「,」を表示する\n  もし値が2なら\n    Aへ9を加える\n  もし終わり\n繰り返し終わり\nコンソールへAを表示して改行する\n", "1,2,3,{1,2,3,9}\n")]
        // A comparison on それ after a clause in て runs the clause first (the clause's value was compared with the condition's: nothing printed).
        [InlineData("もし7を倍にして、それが10より大きいなら\n  コンソールへ「大」を表示して改行する\nもし終わり\n【X】を倍にする手順\n  X×2を返す\n終わり\n", "大\n")]
        // An equality on それ after a clause in て runs the clause first (the clause never ran: nothing printed).
        [InlineData("もし2を拡大にして、それが6なら\n  コンソールへ「6」を表示して改行する\nもし終わり\nもし1.5を拡大にして、それが4.5なら\n  コンソールへ「4.5」を表示して改行する\nもし終わり\n【X】を拡大にする手順\n  X×3を返す\n終わり\n", "6\n4.5\n")]
        // A clause in て before 返す, 抜ける or 続ける runs first and its value is それ (was dropped: nothing returned, nothing printed, 一覧 {1}).
        [InlineData("【X】を倍にする手順\n  X×2を返す\n終わり\n【X】を試す手順\n  Xを倍にして、それを返す\n終わり\nコンソールへ3を試したものを表示して改行する\n" +
            "iへ1から3まで繰り返す\n  コンソールへiを表示して、抜ける\n繰り返し終わり\n一覧は、{1}\niへ2から3まで繰り返す\n  一覧へiを加えて、続ける\n  コンソールへ「x」を表示する\n繰り返し終わり\nコンソールへ一覧を表示して改行する\n",
            "6\n1{1,2,3}\n")]
        // A bare 返す in a procedure giving no value leaves it (was InvalidProgramException: nothing to store as its value).
        [InlineData("【L】を試す手順\n  Lへ9を加える\n  もしLの個数が2なら\n    返す\n  もし終わり\n  Lへ0を加える\n終わり\n一覧は、{1}\n一覧を試す\n一覧を試す\nコンソールへ一覧を表示して改行する\n", "{1,9,9,0}\n")]
        // A 辞書's value read by its key, set by 設定 and by 「の」 (were empty: the value was cast to 基本オブジェクト).
        [InlineData("D=辞書\nDへ「りんご」として120を設定する\nDの「x」を5とする\nコンソールへDの「りんご」+1&「/」&D(「x」)を表示して改行する\n", "121/5\n")]
        // A dictionary written in the script (stopped the full compile).
        [InlineData("在庫は、{りんご=12,なし=7}\nコンソールへ在庫の「なし」&「/」&在庫の「りんご」+1を表示して改行する\n", "7/13\n")]
        // The int[] 探す gives on an array is a script array, printed and read by its 番 (was System.Int32[], then an error).
        [InlineData("A={10,20,30}\nB=Aから20を探したもの\nコンソールへB&「/」&Bの1番を表示して改行する\nコンソールへAから30を探したものを表示して改行する\n", "{2}/2\n{3}\n")]
        // A procedure an inheriting 種類 declares again runs for its objects, called by the base's own procedure and on a loop element (were the base's: 広さ0, 0).
        [InlineData("丸は円\n丸:説明する\nL={丸}\nLのすべての図について繰り返す\n  図:広さを出す\n  コンソールへそれを表示して改行する\n繰り返し終わり\n" +
            "図形とは\n  説明する手順\n    広さを出す\n    コンソールへ「広さ」&それを表示して改行する\n  終わり\n  広さを出す手順\n    0を返す\n  終わり\n終わり\n" +
            "円とは\n  図形を継承する\n  広さを出す手順\n    12を返す\n  終わり\n終わり\n", "広さ12\n12\n")]
        // An element set by its number after の, whole and fractional (was passed over as a member named 3: {1,2,3}).
        [InlineData("Bは、{1,2,3}\nBの3を9とする\nBの2を2.5とする\nコンソールへBを表示して改行する\n", "{1,2.5,9}\n")]
        // A colon call with its position written (was InvalidProgramException: the position was not passed).
        [InlineData("歌は「ああああめあめ」\nAは、歌：3文字から「あめ」を探したもの\n挨拶は「こんにちは」\nBは、挨拶：3文字へ「ー」を挿入したもの\nコンソールへA&「/」&Bを表示して改行する\n", "4/こんーにちは\n")]
        // A colon call on a handed 種類 object whose verb a plug-in also has (スタック's 入れる) runs the object's own procedure (was #118).
        [InlineData("財布はがま口\n財布を足す\nコンソールへ「中身」&財布の中身を表示して改行する\n【袋】を足す手順\n  袋：1を入れる\n終わり\n" +
            "がま口とは\n  +中身\n  【額】を入れる手順\n    中身を額とする\n  終わり\n終わり\n", "中身1\n")]
        // A type word for an enum parameter is the member of that name: 整数 and 長整数 read 4 and 8 bytes (read 2, as 短整数).
        [InlineData("書はバイナリファイル\n書に「d.bin」を開く\n70000を整数として書へ書き込む\n5000000000を長整数として書へ書き込む\n書を閉じる\n" +
            "読はバイナリファイル\n読に「d.bin」を開く\n読から整数として読み取る\nAは、それ\n読から長整数として読み取る\nコンソールへA&「/」&それを表示して改行する\n読を閉じる\n", "70000/5000000000\n")]
        // A number past int32 for an unsigned parameter is converted to it (was InvalidProgramException before the first line).
        [InlineData("書はバイナリファイル\n書に「u.bin」を開く\n書へ4000000000を符号なし整数として書き込む\n書を閉じる\n" +
            "読はバイナリファイル\n読に「u.bin」を開く\n読から符号なし整数として読み取る\nコンソールへそれを表示して改行する\n読を閉じる\n", "4000000000\n")]
        // A fraction written for a plug-in's whole-number parameter is rounded, halves to even, as in the Launcher (was cut: 7,-7,3).
        [InlineData("書はバイナリファイル\n書に「r.bin」を開く\n7.9を整数として書へ書き込む\n-7.9を整数として書へ書き込む\n書へ3.5を短整数として書き込む\n書を閉じる\n" +
            "読はバイナリファイル\n読に「r.bin」を開く\n読から整数として読み取る\nAは、それ\n読から整数として読み取る\nBは、それ\n読から短整数として読み取る\nコンソールへA&「,」&B&「,」&それを表示して改行する\n読を閉じる\n", "8,-8,4\n")]
        // Unsigned values read back are numbers, added and compared (were joined as text: 40008, 2001, and × in script.exe).
        [InlineData("書はバイナリファイル\n書に「v.bin」を開く\n書へ4000を符号なし整数として書き込む\n書へ200をバイトとして書き込む\n書を0へ移動する\n" +
            "A=書から符号なし整数として読み取ったもの\nB=書からバイトとして読み取ったもの\n書を閉じる\nコンソールへA+8&「/」&B+1&「/」&A×2&「/」&(A>3)を表示して改行する\n", "4008/201/8000/○\n")]
        // Values out of an unsigned or short range are #901 and write nothing; in range they are written (were written wrapped in script_full.exe).
        [InlineData("書はバイナリファイル\n書に「o.bin」を書き込み専用で開く\n例外監視\n  書へ256をバイトとして書き込む\n発生した場合\n  コンソールへエラー情報の番号を表示する\n監視終わり\n" +
            "例外監視\n  書へ-1を符号なし整数として書き込む\n発生した場合\n  コンソールへエラー情報の番号を表示する\n監視終わり\n" +
            "例外監視\n  書へ70000を符号なし短整数として書き込む\n発生した場合\n  コンソールへエラー情報の番号を表示する\n監視終わり\n" +
            "例外監視\n  書へ-3を符号なし長整数として書き込む\n発生した場合\n  コンソールへエラー情報の番号を表示する\n監視終わり\n" +
            "例外監視\n  書へ70000を短整数として書き込む\n発生した場合\n  コンソールへエラー情報の番号を表示する\n監視終わり\n" +
            "書へ4000000000を符号なし整数として書き込む\n書へ7.9をバイトとして書き込む\nコンソールへ「/」&書の長さを表示して改行する\n書を閉じる\n", "901901901901901/5\n")]
        // A text written for a plug-in's truth or number parameter is read as the script reads a text (were FormatException in script_full.exe).
        [InlineData("書はバイナリファイル\n書に「t.bin」を書き込み専用で開く\n書へ「○」を真偽値として書き込む\n書へ「１２」を整数として書き込む\n書へ「」を短整数として書き込む\n書を閉じる\n" +
            "読はバイナリファイル\n読に「t.bin」を読み取り専用で開く\nA=読から真偽値として読み取ったもの\nB=読から整数として読み取ったもの\nC=読から短整数として読み取ったもの\n" +
            "コンソールへB+1&「/」&C&「/」&読の長さを表示して改行する\nもしAなら\n  コンソールへ「真」を表示して改行する\nもし終わり\n読を閉じる\n", "13/0/7\n真\n")]
        // A truth a plug-in gives as an object, read by a procedure or a data row's cell, is ○ or × (was True/False in script_full.exe).
        [InlineData("書はバイナリファイル\n書に「b.bin」を書き込み専用で開く\n書へ○を真偽値として書き込む\n書を閉じる\n読はバイナリファイル\n読に「b.bin」を読み取り専用で開く\n" +
            "D=読から真偽値として読み取ったもの\n読を閉じる\n表は、データ表()\n列は、表へ「真」という列を加えたもの\n列のデータ型を真偽値とする\n表へ{×}を加える\n" +
            "表の行一覧のすべての行について繰り返す\n  コンソールへD&「/」&行の「真」を表示して改行する\n繰り返し終わり\n", "○/×\n")]
        // A type word for a System.Type, a type token and one read as a noun procedure (were ArgumentException, and 〔193〕).
        [InlineData("表は、データ表()\n列は、表へ「重さ」という列を加えたもの\n列のデータ型を倍浮動小数とする\n列2は、表へ「個数」という列を加えたもの\n列2のデータ型を整数とする\n" +
            "コンソールへ列のデータ型&「/」&列2のデータ型を表示して改行する\n", "System.Double/System.Int32\n")]
        // Elements of arrays plug-in procedures give, read and set by の and () (stopped the full compile), and the double[] of 偏差値 read by its 番 (was null).
        [InlineData("S=「a,b,c」を「,」で区切ったもの\nコンソールへSの2&S(3)を表示して改行する\nSの1を「z」とする\nS(2)を「y」とする\nコンソールへSを表示して改行する\n" +
            "A={10,20,30}\nD=Aの偏差値\nコンソールへDの2番&「/」&Dの3を表示して改行する\n", "bc\n{z,y,c}\n50/62.2\n")]
        // A member of the script array read on a plug-in's .NET array straight (was IndexOutOfRangeException: 個数 called as a noun procedure).
        [InlineData("文書は、XML文章()\nコンソールへ文書の要素一覧の個数&「/」&文書の要素一覧を表示して改行する\n", "0/{}\n")]
        // Objects made by 「データ表()」, 「ODBCデータベース()」, 「ウィンドウ()」 (were 〔193〕); a table's 一覧 joined as text (was System.Object[][]),
        // 一覧で設定 after ： (was InvalidProgramException), a row deleted as 「行一覧の1番目」 (was 「手順 消す@辞書`2のレシーバが無です」).
        [InlineData("表は、データ表()\n表:「名」という列を加える\n表へ{「甲」}を加える\n表へ{「乙」}を加える\nコンソールへ「一覧:」&表の一覧を表示して改行する\n" +
            "表：「名」へ{「丙」,「丁」}を一覧で設定する\n表の行一覧の1番目を消す\nコンソールへ表の一覧を表示して改行する\n" +
            "DBは、ODBCデータベース()\nコンソールへ「未設定:」&DBのサーバを表示して改行する\n窓は、ウィンドウ()\nコンソールへ窓の大きさを表示して改行する\n窓を閉じる\n",
            "一覧:{{甲},{乙}}\n{{丁}}\n未設定:\n{300,300}\n")]
        // Objects made with arguments, taken as they are and converted (stopped the full compile).
        [InlineData("名は「棚」\n表は、データ表(名)\n表2は、データ表(12)\nコンソールへ表の名前&「/」&表2の名前を表示して改行する\n", "棚/12\n")]
        // A position for a plain 序数詞 parameter (データ表's 「1行を」) was pushed as int and unboxed as an object (InvalidProgramException).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n表へ{「甲」}を加える\n表へ{「乙」}を加える\n表から1行を消す\nコンソールへ表の行数&表の一覧を表示して改行する\n", "1{{乙}}\n")]
        // 図形描画 with points: a point of the canvas (「キャンバス1の{50,40}へ」), a colour as text, one left out (were NullReferenceException in
        // PConverter.ConvertTo, InvalidProgramException); 画布の図形一覧 a script list (was a .NET List: NullReferenceException for its 個数).
        [InlineData("ウィンドウを窓として作る\nキャンバスをキャンバス1として作る\nキャンバス1の位置と大きさを{0,0,100,100}とする\n窓へキャンバス1を貼る\n" +
            "カメをカメ1として作る\nカメ1をキャンバス1へ表示する\n図形描画によってキャンバス1の{50,40}へ「赤」色で点を描く\n" +
            "図形描画によってキャンバス1へ{10,60}から{30,80}まで「青」で四角形を描く\n図形描画によってキャンバス1へ{60,60}から{90,90}まで四角形を描く\n" +
            "カメ1の位置を{50,40}とする\nコンソールへカメ1の下部色を表示して改行する\nカメ1の位置を{10,70}とする\nコンソールへカメ1の下部色を表示して改行する\n" +
            "カメ1の位置を{60,70}とする\nコンソールへカメ1の下部色を表示して改行する\n一覧は、キャンバス1の図形一覧\nコンソールへ一覧の個数&「/」&一覧を表示して改行する\n窓を閉じる\n",
            "赤\n青\n青\n0/{}\n")]
        // Members テキスト takes from its driver テキストベース (内容 set and read, 選択する, すべて選択) on a text box made either way (were NullReferenceException).
        [InlineData("ウィンドウを窓として作る\nテキストを欄として作る\n窓へ欄を貼る\n欄の内容を「たちつてと」とする\n欄の2文字から2文字選択する\n欄2は、テキスト\n欄2の内容を「かきくけこ」とする\n" +
            "欄2:すべて選択\nコンソールへ欄の内容&「/」&欄の選択内容&「/」&欄2の選択長さを表示して改行する\n窓を閉じる\n", "たちつてと/ちつ/5\n")]
        // A plug-in's double[] (偏差値) and List (図形一覧) held in a variable are the script arrays the Launcher makes of them: counted, printed,
        // set and read from 1 (were System.Double[], a NullReferenceException for 個数, the list read from 0 and ArgumentOutOfRangeException past it).
        [InlineData("A={10,20,30}\nD=Aの偏差値\nDの1を5とする\nコンソールへDの個数&D&「/」&Dの2番を表示して改行する\n" +
            "ウィンドウを窓として作る\nキャンバスをキャンバス1として作る\n窓へキャンバス1を貼る\n四角は、キャンバス1へ四角形を描いたもの\n丸は、キャンバス1へ円を描いたもの\n" +
            "一覧は、キャンバス1の図形一覧\nコンソールへ一覧の1&「/」&一覧(2)&「/」&一覧の3&「/」&一覧を表示して改行する\n窓を閉じる\n",
            "3{5,50,62.2}/50\nLandero.PGraphics.四角形図形/Landero.PGraphics.円図形//{Landero.PGraphics.四角形図形,Landero.PGraphics.円図形}\n")]
        // A truth a script's procedure returns, printed, joined and tested, and 真 joined, are ○ and × (were True, False), numbers and texts as they were.
        [InlineData("Yは、4を検査する\nコンソールへYを表示する\nコンソールへ3を検査するを表示する\nコンソールへ「/結果:」&Y&真&「/」&5を数にする&「,」&2.5を数にする&「,」&「あ」を数にするを表示して改行する\n" +
            "もし4を検査するなら\n  コンソールへ「真」を表示する\nもし終わり\nもし3を検査するでないなら\n  コンソールへ「偽」を表示して改行する\nもし終わり\n" +
            "【X】を検査する手順\n  もしXが4なら\n    真を返す\n  もし終わり\n  偽を返す\n終わり\n【X】を数にする手順\n  Xを返す\n終わり\n", "○×/結果:○○/5,2.5,あ\n真偽\n")]
        // A 種類's object compared with the variable holding it is the same object, one made apart is not (were ×: each side wrapped anew).
        [InlineData("人を太郎として作る\n人を次郎として作る\nA=太郎\nもしAが太郎なら\n  コンソールへ「同じ」を表示する\nもし終わり\n" +
            "もしAが次郎でないなら\n  コンソールへ「違う」を表示して改行する\nもし終わり\n人とは\n  +名前\n終わり\n", "同じ違う\n")]
        // A number in a variable formatted by 整える (were 2.5 and 7: the script number object was handed, which string.Format leaves unformatted).
        [InlineData("X=2.5\nN=7\nS=「000.0」\nコンソールへXをSへ整えたものを表示して改行する\nコンソールへNを「000」へ整えたものを表示して改行する\n", "002.5\n007\n")]
        // A 種類's object printed, joined and in an array reads as its 種類's name, an inheriting one's too (were x_full.点, x_full.犬).
        [InlineData("点を甲として作る\n犬をポチとして作る\nコンソールへ「は:」&甲&「/」&ポチを表示して改行する\nL={甲,ポチ}\nコンソールへLを表示して改行する\n" +
            "点とは\n  +X\n終わり\n動物とは\n  +名前\n終わり\n犬とは\n  動物を継承する\n終わり\n", "は:点/犬\n{点,犬}\n")]
        // A member of the text an untyped field holds, read from outside and in the 種類's procedure (were NullReferenceException in 文字列.文字数).
        [InlineData("カウンタを甲として作る\n甲の名を「カ」&3とする\nコンソールへ甲の名の文字数を表示して改行する\n甲:測る\n" +
            "カウンタとは\n  +名\n  測る手順\n    コンソールへ名の文字数を表示して改行する\n  終わり\n終わり\n", "2\n2\n")]
        // A menu item a menu makes by name (「ファイルという項目を追加する」), read through its variable (was NullReferenceException in
        // メニュー項目.Create: the program gave its plug-ins no object maker).
        [InlineData("ウィンドウを窓として作る\nメニューをメニュー1として作る\n窓へメニュー1を貼る\nメニュー1へファイルという項目を追加する\nファイルの内容を「ファイル(&F)」とする\n" +
            "コンソールへメニュー1の子部品一覧の個数&「,」&ファイルの名前&「,」&ファイルの内容を表示して改行する\n窓を閉じる\n", "1,ファイル,ファイル(&F)\n")]
        // A plug-in procedure called on an object typed only when it runs, with its icon left out and the program's host passed
        // (「ファイルへ甲という項目を追加する」): was IndexOutOfRangeException (the call gave a value for each written complement only).
        [InlineData("ウィンドウを窓として作る\nメニューをメニュー1として作る\n窓へメニュー1を貼る\nメニュー1へファイルという項目を追加する\nファイルへ線1という境界線を追加する\n" +
            "ファイルへ甲という項目を追加する\nコンソールへファイルの子部品一覧の個数を表示して改行する\n窓を閉じる\n", "2\n")]
        // A プログレスバー in an array and in an untyped parameter stepped with no amount (were moved by 0 in x_full.exe: null for the omitted だけ).
        [InlineData("棒は、プログレスバー()\n棒の増加量は、10\nB={棒}\nBの1を増やす\n棒を伸ばす\nコンソールへ棒の値を表示して改行する\n" +
            "【バー】を伸ばす手順\n  バーを増やす\n終わり\n", "20\n")]
        // 「継承元：…」 in a procedure an inheriting 種類 declares again runs the inherited one, with and without a value, and 継承元's field is
        // set and read (stopped the full compile: 〔193〕 継承元; called as the object's own procedure, the call ran itself until the stack overflowed).
        [InlineData("ポチは、犬\nポチ：説明する\nポチ：3を鳴く\n動物とは\n  名前は、「なし」\n  説明する手順\n    コンソールへ「動物」を表示して改行する\n  終わり\n" +
            "  【回数】を鳴く手順\n    コンソールへ「動物が」＆回数＆「回鳴く」を表示して改行する\n  終わり\n終わり\n犬とは\n  動物を継承する\n  説明する手順\n    継承元：説明する\n" +
            "    継承元の名前を「ポチ」とする\n    コンソールへ継承元の名前を表示して改行する\n  終わり\n  【回数】を鳴く手順\n    継承元：回数を鳴く\n    コンソールへ「ワン」を表示して改行する\n  終わり\n終わり\n",
            "動物\nポチ\n動物が3回鳴く\nワン\n")]
        // 「継承元：…」 as a statement whose inherited procedure gives a value, then それ (x_full.exe called the overriding procedure itself
        // until the stack overflowed: 継承元 had no type when parsed, so the call was bound to the 種類 being parsed).
        [InlineData("猫を乙として作る\n乙：説明する\n動物とは\n  鳴き声を得る手順\n    「…」を返す\n  終わり\n  説明する手順\n    鳴き声を得る\n" +
            "    コンソールへそれ&「と鳴く」を表示して改行する\n  終わり\n終わり\n猫とは\n  動物を継承する\n  鳴き声を得る手順\n    継承元：鳴き声を得る\n" +
            "    それ&「ニャー」を返す\n  終わり\n終わり\n", "…ニャーと鳴く\n")]
        // A 種類's procedure of an inherited verb with another particle (「【名】に預ける」 under 「【額】を預ける」) is another procedure, not the
        // inherited one declared again (x_full.exe ran it for every 「を預ける」: 0/田中, 0/7).
        [InlineData("子をCとして作る\nC:100を預ける\nC:「田中」に預ける\nコンソールへCの残高&「/」&Cの名義を表示して改行する\nC:試す\n" +
            "コンソールへCの残高&「/」&Cの名義を表示して改行する\n親とは\n  +残高=0\n  +名義\n  【額】を預ける手順\n    残高を残高+額とする\n  終わり\n終わり\n" +
            "子とは\n  親を継承する\n  【名】に預ける手順\n    名義を名とする\n  終わり\n  試す手順\n    7を預ける\n  終わり\n終わり\n", "100/田中\n107/田中\n")]
        // Such a procedure declared again by a grandchild overrides it alone, and the inherited verb declared again under it overrides the
        // grandparent's, called on an object typed when run (x_full.exe: 0/山田, 25/山田).
        [InlineData("孫をMとして作る\nM:10を預ける\nM:「佐藤」に預ける\nMを使う\nコンソールへMの残高&「/」&Mの名義を表示して改行する\n乙孫をNとして作る\nN:10を預ける\n" +
            "N:「佐藤」に預ける\nNを使う\nコンソールへNの残高&「/」&Nの名義を表示して改行する\n【口】を使う手順\n  口:5を預ける\n  口:「山田」に預ける\n終わり\n" +
            "親とは\n  +残高=0\n  +名義\n  【額】を預ける手順\n    残高を残高+額とする\n  終わり\n終わり\n子とは\n  親を継承する\n  【額】を預ける手順\n" +
            "    継承元：額を預ける\n    継承元：額を預ける\n  終わり\n  【名】に預ける手順\n    名義を名とする\n  終わり\n終わり\n孫とは\n  子を継承する\n" +
            "  【名】に預ける手順\n    名義を「様」&名とする\n  終わり\n終わり\n乙子とは\n  親を継承する\n  【名】に預ける手順\n    名義を名とする\n  終わり\n終わり\n" +
            "乙孫とは\n  乙子を継承する\n  【額】を預ける手順\n    継承元：額を預ける\n    継承元：額を預ける\n  終わり\n終わり\n", "30/様山田\n30/山田\n")]
        // 「継承元：…」 and 継承元's field in the parent's procedure a grandchild runs reach the grandparent's part (the Launcher ran the parent's
        // procedure twice: 継承元 was taken from the grandchild, so it was the parent's part again).
        [InlineData("C=孫()\nC:1を足す\nコンソールへCの点&「/」&Cの回を表示して改行する\n祖とは\n  +点=0\n  【n】を足す手順\n    点を点+nとする\n  終わり\n終わり\n" +
            "親とは\n  祖を継承する\n  +回=0\n  【n】を足す手順\n    コンソールへ「親」を表示して改行する\n    継承元：nを足す\n    継承元の点を継承元の点+10とする\n" +
            "    回を回+1とする\n    コンソールへ継承元の点を表示して改行する\n  終わり\n終わり\n孫とは\n  親を継承する\n終わり\n", "親\n11\n11/1\n")]
        // A variable after の on a 辞書 is the key it holds, read and set (was the key 「K」 itself: 1 1 5 5 5).
        [InlineData("記録は、辞書\nKは、「a」\n記録の「a」を1とする\nコンソールへ記録のKを表示して改行する\n記録のKを5とする\nコンソールへ記録の「a」を表示して改行する\n" +
            "コンソールへ記録のKを表示して改行する\nコンソールへ記録の「K」を表示して改行する\n記録の「a」を5とする\nコンソールへ記録の「a」を表示して改行する\n", "1\n5\n5\n\n5\n")]
        // An item named by a word that is also a verb (「終了という」), added on an object typed only when it runs (stopped the full compile with 〔193〕).
        [InlineData("ウィンドウを窓として作る\nメニューをメニュー1として作る\n窓へメニュー1を貼る\nメニュー1へファイルという項目を追加する\nファイルへ終了という項目を追加する\n" +
            "コンソールへファイルの子部品一覧の個数&「,」&ファイルの子部品一覧を表示して改行する\n窓を閉じる\n", "1,{項目}\n")]
        // A noun procedure on a value typed only when run (a procedure's result, an untyped parameter) is called on it, its member
        // 個数 read (were empty: the binder looked for a member named 合計).
        [InlineData("Cは、3で作ったもの\nコンソールへCの合計&「/」&Cの個数を表示して改行する\n{1,2,3.5}を調べる\n【N】で作る手順\n  R={}\n  iへ1からNまで繰り返す\n    Rへiを加える\n  繰り返し終わり\n  Rを返す\n終わり\n" +
            "【X】を調べる手順\n  コンソールへXの最大値&「/」&Xの平均を表示して改行する\n終わり\n", "6/3\n3.5/2.16666666666667\n")]
        // ＋, －, ×, ％ on a 長整数 variable past 2^53 keep its last digit (x_full.exe counted it in double: 0/9.00719925474099E+15/…).
        [InlineData("Nは、9007199254740993\nコンソールへN％2&「/」&N－1&「/」&N＋2&「/」&N×1000&「/」&N÷2を表示して改行する\n",
            "1/9007199254740992/9007199254740995/9007199254740993000/4.5035996273705E+15\n")]
        // － on a number variable negates the number (x_full.exe negated it as a truth: InvalidCastException from Int32 to 整数).
        [InlineData("Iは、5\nNは、9007199254740993\nコンソールへ－Iを表示して改行する\nコンソールへ「/」&－Nを表示して改行する\n", "-5\n/-9007199254740993\n")]
        // A whole sum, product or negation past 整数 widens to 長整数 as in the Launcher (x_full.exe stopped with an OverflowException).
        [InlineData("Iは、2147483647\nMは、－2147483647－1\nコンソールへI＋1&「/」&I×2を表示して改行する\nコンソールへ「/」&－Mを表示して改行する\n", "2147483648/4294967294\n/2147483648\n")]
        // An element of an array by a variable or a bracket after の, read and set (were passed over as a member named N: {1,2,3}, nothing read).
        // The remainder of a whole number past 2^53, written and in a variable, keeps its last digit (both were 0: the number was written
        // as a double, and 割った余り counted in double); a fraction keeps its part.
        [InlineData("Nは、9007199254740993\nコンソールへ9007199254740993を2で割った余りを表示して改行する\nコンソールへNを2で割った余りを表示して改行する\n" +
            "コンソールへ7.5を2で割った余りを表示して改行する\n", "1\n1\n1.5\n")]
        // A window 種類's object made into a variable answers its events with the procedures named after it and is named so (x_full.exe bound none: nothing printed).
        [InlineData("画面を窓として作る\n窓を表示する\n窓を閉じる\n窓が閉じた時の手順\n  コンソールへ「閉じた:」&窓の名前を表示して改行する\n終わり\n画面とは\n  ウィンドウを継承する\n終わり\n", "閉じた:窓\n")]
        // A part made into a variable is named after it, as 発生元の名前 tells a shared event procedure (x_full.exe named none: /).
        [InlineData("ボタンをボタン1として作る\nウィンドウを窓として作る\n窓へボタン1を貼る\nコンソールへボタン1の名前&「/」&窓の名前を表示して改行する\n窓を閉じる\n", "ボタン1/窓\n")]
        // A part on a window is read by its name after the window's の, to print or set (x_full.exe: #130).
        [InlineData("ウィンドウを窓として作る\nボタンをB1として作る\nB1の内容を「押」とする\n窓へB1を貼る\nコンソールへ窓のB1の内容を表示して改行する\n" +
            "窓のB1の内容を「変」とする\nコンソールへB1の内容を表示して改行する\n窓を閉じる\n", "押\n変\n")]
        // A part a window makes by name, held as 「…を作ったもの」 or それ, is the part its click procedure answers (x_full.exe held the script value
        // wrapping it: 「B:クリック」 clicked nothing).
        [InlineData("ウィンドウを窓として作る\nB=窓へ丁というボタンを作ったもの\n窓へ戊というボタンを作る\nC=それ\n窓を表示する\nB:クリック\nC:クリック\n窓を閉じる\n" +
            "丁がクリックされた時の手順\n  コンソールへ「丁」&Bの名前&「/」を表示する\n終わり\n戊がクリックされた時の手順\n  コンソールへ「戊」を表示して改行する\n終わり\n", "丁丁/戊\n")]
        // A variable after の on a plug-in's .NET array or list (a list box's 一覧, a canvas's 図形一覧) is the element it gives (x_full.exe read a member named N: //).
        [InlineData("リストボックスをリスト1として作る\nリスト1の一覧を{「あ」,「い」,「う」}とする\nN＝2\nキャンバスを板として作る\n丸は、板へ円を描いたもの\n四角は、板へ四角形を描いたもの\n" +
            "コンソールへリスト1の一覧のN＆「/」＆板の図形一覧のN＆「/」＆リスト1の一覧の個数を表示して改行する\n", "い/Landero.PGraphics.四角形図形/3\n")]
        [InlineData("T={1,2,3}\nN=3\nTのNを9とする\nTの(N-1)を6とする\nコンソールへT&「/」&TのN&Tの(1+1)を表示して改行する\n", "{1,6,9}/96\n")]
        // A row's cell by its column's name in a loop over a table's 行一覧, and an XML文章's element by its path after の (stopped LanderoCompile
        // with ArgumentNullException: methodInfo, the lost run-time element getter).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n表へ「値」という列を加える\n表へ{「甲」,1}を加える\n表へ{「乙」,2}を加える\n" +
            "表の行一覧のすべての行について繰り返す\n  コンソールへ行の「名」&行の「値」&「,」を表示する\n繰り返し終わり\n" +
            "文書は、XML文章()\n文書へ「本」という要素を「丙」で作る\nコンソールへ文書の「/本」を表示して改行する\n", "甲1,乙2,丙\n")]
        // A canvas's 図形一覧 read by its element on the canvas itself, typed or held in a variable, counted from 1 (板の図形一覧の1 was the second
        // shape, (2) and の3 ArgumentOutOfRangeException).
        [InlineData("ウィンドウを窓として作る\nキャンバスを板として作る\n窓へ板を貼る\n丸は、板へ円を描いたもの\n四角は、板へ四角形を描いたもの\n線は、板へ線を描いたもの\n絵は、板\n" +
            "コンソールへ板の図形一覧の1&「/」&板の図形一覧(2)&「/」&絵の図形一覧の3&「/」&板の図形一覧の4&「/」を表示して改行する\n窓を閉じる\n",
            "Landero.PGraphics.円図形/Landero.PGraphics.四角形図形/Landero.PGraphics.線図形//\n")]
        // A shape read by () from a canvas's 図形一覧, on the canvas and held in a variable, removed from the canvas (x_full.exe passed the script value
        // wrapping it for the shape: 「指定した部品は、このキャンバスにはありません」, 8/8).
        [InlineData("ウィンドウを窓として作る\nキャンバスを絵として作る\n窓へ絵を貼る\n8回繰り返す\n  絵へ円を描く\n繰り返し終わり\n最後は、絵の図形一覧の個数\n" +
            "絵から絵の図形一覧(最後)を消す\nコンソールへ絵の図形一覧の個数&「/」を表示する\n一覧は、絵の図形一覧\n絵から一覧(1)を消す\nコンソールへ絵の図形一覧の個数を表示して改行する\n窓を閉じる\n",
            "7/6\n")]
        // Calls bound at run time take the overload the value's run-time type fits: 整える on a number held untyped (文字列関連操作's, was
        // 「適切な手順が見つかりません」), 整数 on a text (基本数学計算's, the text its number: was #118), 増やす on a 辞書's element in the () form
        // (was 「適切な手順が見つかりません」, with 「3だけ」 a NullReferenceException).
        [InlineData("A={3,4.5,8}\nM=Aの平均\nコンソールへMを「0.00」へ整えたものを表示して改行する\nコンソールへAの合計を「000」へ整えたものを表示して改行する\n" +
            "欄は、「栗:34」を「:」で区切ったもの\nT=欄(2)\nコンソールへ欄(2)の整数+1&「/」&Tの整数を表示して改行する\n" +
            "在庫は、辞書\n在庫の「栗」を1とする\n在庫(「栗」)を増やす\n在庫(「栗」)を3だけ増やす\nコンソールへ在庫の「栗」を表示して改行する\n", "5.17\n016\n35/34\n5\n")]
        // 「人()」 is a new object of the 種類 each time, its はじめ run, as in the Launcher (was the shared object in script_full.exe: BB/1).
        [InlineData("A=人()\nB=人()\nAの名前を「A」とする\nBの名前を「B」とする\nコンソールへAの名前&Bの名前&「/」&Bの量を表示して改行する\n" +
            "人とは\n  +名前\n  +量\n  はじめ手順\n    量を1とする\n  終わり\n終わり\n", "AB/1\n")]
        // A 種類's own procedure in the が form on a loop's element, as a truth, negated and as a value (were false and empty: the element was
        // called as a 生徒 it is not held as).
        [InlineData("生徒を佐藤として作る\n佐藤の点数を80とする\n生徒を田中として作る\n田中の点数を40とする\nクラスは{佐藤,田中}\nクラスのすべての人について繰り返す\n" +
            "  もし人が合格するなら\n    コンソールへ「合」を表示する\n  もし終わり\n  もし人が合格しないなら\n    コンソールへ「不」を表示する\n  もし終わり\n" +
            "  コンソールへ人が合格したものを表示して改行する\n繰り返し終わり\n生徒とは\n  +点数\n  【自分】が合格する手順\n    点数>=60を返す\n  終わり\n終わり\n", "合○\n不×\n")]
        // A ulong past 長整数 read by a call bound at run time, printed and joined, is the real number the Launcher makes of it (was 18446744073709551615).
        [InlineData("箱は、バイナリファイル\n箱に「u.bin」を書き込み専用で開く\n箱へ18446744073709551615を符号なし長整数として書き込む\n箱を閉じる\n箱に「u.bin」を読み取り専用で開く\n箱を読む\n" +
            "【帯】を読む手順\n  Uは、帯から符号なし長整数として読み取ったもの\n  コンソールへU&「/」を表示する\n  コンソールへUを表示して改行する\n  帯を閉じる\n終わり\n", "1.84467440737096E+19/1.84467440737096E+19\n")]
        // An encoding joined into text, read and held, is its name, as shown alone (x_full.exe: [I18N.CJK.CP932], the .NET Encoding's type).
        [InlineData("帳は、バイナリファイル\n帳のエンコードは、「shift_jis」\n符号は、帳のエンコード\nコンソールへ「[」&帳のエンコード&「][」&符号&「]」を表示して改行する\n", "[shift_jis][shift_jis]\n")]
        // A 固定小数 written in the script keeps all its digits, as in the Launcher (was 18446744073709600000: emitted through a double).
        [InlineData("コンソールへ18446744073709551615を表示して改行する\n", "18446744073709551615\n")]
        // A 単精度 0.1 read back by a call bound at run time is 0.1 in arithmetic (×3 was 0.300000004470348: the .NET float was counted as it is).
        [InlineData("箱は、バイナリファイル\n箱に「s.bin」を書き込み専用で開く\n箱へ0.1を単精度浮動小数点数として書き込む\n箱を閉じる\n箱に「s.bin」を読み取り専用で開く\n箱を読む\n" +
            "【帯】を読む手順\n  Gは、帯から単精度浮動小数点数として読み取ったもの\n  コンソールへG×3を表示して改行する\n  帯を閉じる\n終わり\n", "0.3\n")]
        // 整数, 長整数 and 真偽値 as the 書き込み型 of a read bound at run time (整数 and 長整数 went as null, read as 短整数; 真偽値 an InvalidProgramException).
        [InlineData("箱は、バイナリファイル\n箱に「w.bin」を書き込み専用で開く\n箱へ7を整数として書き込む\n箱へ8を長整数として書き込む\n箱へ真を真偽値として書き込む\n箱を閉じる\n" +
            "箱に「w.bin」を読み取り専用で開く\n箱を読む\n【帯】を読む手順\n  Aは、帯から整数として読み取ったもの\n  Bは、帯から長整数として読み取ったもの\n" +
            "  Cは、帯から真偽値として読み取ったもの\n  コンソールへA&「/」&B&「/」&Cを表示して改行する\n  帯を閉じる\n終わり\n", "7/8/○\n")]
        // 「私のかご」 set, added to, counted and gone over, 私 a 辞書 holding かご as the Launcher makes it (x_full.exe set a member かご on the text 「私」: MissingMemberException).
        [InlineData("私のかごは、{}\n私のかごへ「りんご」を加える\n私のかごへ「みかん」を加える\nコンソールへ私のかごの個数&「/」を表示する\n" +
            "私のかごのすべての要素について繰り返す\n  コンソールへ要素を表示する\n繰り返し終わり\n", "2/りんごみかん")]
        // A 表配列's 個数, as 表配列化 makes it (the full compile stopped with a NullReferenceException: the getter was not public).
        [InlineData("表は、「a,b\nc,d」を表配列化したもの\nコンソールへ表の個数&「/」&表の個数＋1を表示して改行する\n", "2/3\n")]
        // A text handed to an untyped parameter is the object of 文字列's 探す and 先頭から消す bound at run time (were 「手順 探す@文字列のレシーバが無です」).
        [InlineData("「abcb」を調べる\n【文】を調べる手順\n  コンソールへ文から「b」を探したもの&「/」を表示する\n  コンソールへ文の先頭から2文字消したものを表示して改行する\n終わり\n", "2/cb\n")]
        // A noun procedure whose name ends in kana (行区切り) on an untyped parameter, bound at run time (was 「動詞「行区切」が見つかりません」: called by its short name).
        [InlineData("「ab\ncd」を調べる\n【文】を調べる手順\n  コンソールへ文の行区切りを表示して改行する\n終わり\n", "{ab,cd}\n")]
        // A text and a number compare by 文字列's rule on either side (「10」＝10 was ×, 9＜「10」 silently ×).
        [InlineData("kは、「10」\nコンソールへ(「10」＝10)&(10＝「10」)を表示して改行する\n例外監視\n  コンソールへ(9＜「10」)を表示して改行する\n発生した場合\n  コンソールへ「順」を表示して改行する\n監視終わり\n", "○○\n順\n")]
        // A 種類's field named 個数 read on a loop's element is the field (x_full.exe called 配列形's 個数: 「…のレシーバが無です」, the line lost).
        [InlineData("Aは品\nAの個数を4とする\nAの重さを7とする\n一覧は、{A}\n一覧のすべての要素について繰り返す\n  コンソールへ要素の重さ&「/」&要素の個数を表示して改行する\n繰り返し終わり\n" +
            "品とは\n  +個数\n  +重さ\n終わり\n", "7/4\n")]
        // A 表部品's .NET property DataSource set to a データ表 and read back (x_full.exe passed the set over and read #130: the grid empty, 一覧 {}).
        [InlineData("電話帳は、データ表()\n電話帳へ「名」という列を加える\n電話帳へ{「甲」}を加える\n窓は、ウィンドウ()\n表は、表部品()\n窓へ表を貼る\n表のDataSourceを電話帳とする\n" +
            "コンソールへ表の一覧&「/」&表のDataSourceの行数を表示して改行する\n窓を閉じる\n", "{{甲},{}}/1\n")]
        // Members of a 表部品's cell, column and row held untyped, read and set through their drivers (セル部品, 列部品, 行部品), as in the Launcher
        // (x_full.exe gave the driver no cell: #901 Object reference not set…, Non-static method requires a target).
        [InlineData("窓は、ウィンドウ()\n表は、表部品()\n窓へ表を貼る\n表の一覧を{{「a」,「b」},{「c」,「d」}}とする\n窓を表示する\nX=表のCurrentCell\n" +
            "コンソールへXの行番号&Xの内容&「/」を表示する\nXの内容を「z」とする\nY=表のColumnsの0\nYの見出しを「甲」とする\nW=表のRowsの1\n" +
            "コンソールへYの見出し&「/」&Wの高さ&「/」&表の一覧を表示して改行する\n窓を閉じる\n試す手順\n  Zはセル部品\n  Vは列部品\n  Uは行部品\n終わり\n", "1a/甲/22/{{z,b},{c,d},{,}}\n")]
        // A number variable after の on a 表部品's Rows and Columns, typed only when run, is the element, in the main code and a procedure, as in the Launcher (x_full.exe: #130).
        [InlineData("窓は、ウィンドウ()\n表は、表部品()\n窓へ表を貼る\n表の一覧を{{「a」,「b」},{「c」,「d」}}とする\n窓を表示する\n番は、1\nR=表のRowsの番\nC=表のColumnsの番\n" +
            "コンソールへRの高さ&「/」&Cの幅&「/」を表示する\n表を試す\n窓を閉じる\n【T】を試す手順\n  N=1\n  S=表のRowsのN\n  コンソールへSの高さを表示して改行する\n  Uは行部品\n  Vは列部品\n終わり\n", "22/100/22\n")]
        // A whole sum in the bracket after の on a 表部品's Rows and Columns is the element, as in the Launcher (x_full.exe: #130, the sum read as a 長整数).
        [InlineData("窓は、ウィンドウ()\n表は、表部品()\n窓へ表を貼る\n表の一覧を{{「a」,「b」},{「c」,「d」}}とする\n窓を表示する\n列目は、0\niへ1から2まで繰り返す\n" +
            "  コンソールへ表のRowsの(i－1)の高さ&「/」を表示する\n繰り返し終わり\nコンソールへ表のColumnsの(列目+1)の幅を表示して改行する\n窓を閉じる\n", "22/22/100\n")]
        // A loop counter to a sum with a .NET int (「表のRowCount－1」) is an 整数, which a 表部品's Rows and Columns take, read and set, as 「0から2まで」 gives (all three: #127, #119).
        [InlineData("窓は、ウィンドウ()\n表は、表部品()\n窓へ表を貼る\n表の一覧を{{「a」,「b」},{「c」,「d」}}とする\n窓を表示する\niへ0から表のRowCount－1まで繰り返す\n" +
            "  コンソールへ表のRowsのiの高さ&「,」を表示する\n繰り返し終わり\neへ0から表のColumnCount－1まで繰り返す\n  表のColumnsのeの幅を70とする\n繰り返し終わり\nコンソールへ表のColumnsの1の幅を表示して改行する\n窓を閉じる\n", "22,22,22,70\n")]
        // A loop counter to a .NET int (「表のColumnCount」) is whole, as in the Launcher (x_full.exe: #130, the counter widened to 倍浮動小数 for an end typed only when run).
        [InlineData("窓は、ウィンドウ()\n表は、表部品()\n窓へ表を貼る\n表の一覧を{{「a」,「b」},{「c」,「d」}}とする\n窓を表示する\niへ1から表のColumnCountまで繰り返す\n" +
            "  コンソールへ表のRowsのiの高さ&「,」を表示する\n繰り返し終わり\nコンソールへ「」を表示して改行する\n窓を閉じる\n", "22,22,\n")]
        // A loop over a .NET collection (a 表部品's Columns, a window's Controls) goes over its elements, read through their drivers, as in the Launcher
        // (x_full.exe: #130 表のColumns, the collection taken as a script value with no elements).
        [InlineData("窓は、ウィンドウ()\n表は、表部品()\n窓へ表を貼る\n表の一覧を{{「a」,「b」}}とする\n窓を表示する\n表のColumnsのすべての項目について繰り返す\n" +
            "  コンソールへ項目の番号&「/」を表示する\n繰り返し終わり\n窓のControlsのすべての部品について繰り返す\n  コンソールへ部品を表示して改行する\n繰り返し終わり\n" +
            "窓を閉じる\n試す手順\n  Vは列部品\n終わり\n", "1/2/Landero.WinControl.表部品\n")]
        // A signed operand before & (「－3&「/」」) was read as a binary & none could work: #127 & in the Launcher and x.exe, 〔193〕 stopping the full compile.
        [InlineData("X=-3&「/」\nコンソールへX&-2.5&「/」&－Xの文字数&「.」を表示して改行する\n", "-3/-2.5/-3.\n")]
        // A call bound at run time that no procedure of its verb fits (「Fを1と2で交換する」, written with で) is #117 (x_full.exe threw a bare Exception: 901 and its stack trace).
        [InlineData("F={1,2}\n例外監視\n  Fを1と2で交換する\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "117\n")]
        // Nothing (a 辞書's missing key) in －, × is an error, as in the Launcher (x_full.exe counted it as 0: 0, -1).
        [InlineData("D=辞書\n例外監視\n  コンソールへD(「x」)×2を表示して改行する\n発生した場合\n  コンソールへ「捕捉」を表示して改行する\n監視終わり\n" +
            "例外監視\n  X=D(「x」)\n  コンソールへX－1を表示して改行する\n発生した場合\n  コンソールへ「捕捉」を表示して改行する\n監視終わり\n", "捕捉\n捕捉\n")]
        // A loop over each element of a value that has none (a number, a 辞書) is #130 (x_full.exe: 901, an InvalidCastException and its stack trace).
        [InlineData("X=5\n例外監視\n  Xのすべての値について繰り返す\n    コンソールへ値を表示して改行する\n  繰り返し終わり\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n" +
            "D={a=1}\n例外監視\n  Dのすべての組について繰り返す\n  繰り返し終わり\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\nA={1,2}\nAのすべての値について繰り返す\n  コンソールへ値を表示する\n繰り返し終わり\nコンソールへ「終」を表示して改行する\n", "130\n130\n12終\n")]
        // A データ行's text cell as a condition is true or false as the text is (x_full.exe: #901 String was not recognized as a valid Boolean).
        [InlineData("表は、データ表()\n表へ「可」という列を加える\n表へ{「1」}を加える\n表へ{「0」}を加える\n表の行一覧のすべての行について繰り返す\n  F=行の「可」\n" +
            "  もし、Fなら\n    コンソールへ「真」を表示する\n  でなければ\n    コンソールへ「偽」を表示する\n  もし終わり\n  もし、行の「可」なら\n    コンソールへ「真」を表示する\n  もし終わり\n" +
            "繰り返し終わり\nコンソールへ「/」を表示して改行する\n", "真真偽/\n")]
        // A データ行's cell set by its column's name, on the row held in a variable and on 行一覧's element (x_full.exe passed the set over: {{甲,1}}).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n表へ「値」という列を加える\n表へ{「甲」,1}を加える\nRは、表の行一覧の1\nRの「名」を「乙」とする\n" +
            "表の行一覧の1の「値」を2.5とする\nコンソールへ表の一覧を表示して改行する\n", "{{乙,2.5}}\n")]
        // A date some days, weeks or months before, formatted (「1日前を」 was read as the formal complement 前を of Landero.Office's 前を検索:
        // #127 in the Launcher, and LanderoCompile refused the script).
        [InlineData("基準は、「2028/3/1」を日時形式化したもの\nコンソールへ基準から1日前を「M/d」で整えたものを表示して改行する\n" +
            "コンソールへ基準から2週間前を「M/d」で整えたものを表示して改行する\nコンソールへ基準から1ヶ月前を「M/d」で整えたものを表示して改行する\n", "2/29\n2/16\n2/1\n")]
        // A text in ASCII double quotes holding only a space is that text, as "x" is (a NullReferenceException in ScriptParser.ParseVerbPhrase).
        [InlineData("名前は、「山田」\nコンソールへ名前&\" \"&「さん」を表示して改行する\n", "山田 さん\n")]
        // A bracket that is a character of the text (an XPath predicate) is read so by LanderoCompile too (it refused the script with 〔586〕
        // from the value tried in it); a bracket holding a value embeds it.
        [InlineData("コンソールへ「//本[@貸出='可']/題」&「 」&「//本[2]/題」を表示して改行する\n", "//本[@貸出='可']/題 //本2/題\n")]
        // A font set on a canvas text from a text written in the script (x_full.exe set no font: the .NET text was converted to null).
        [InlineData("ウィンドウを窓として作る\nキャンバスを絵として作る\n窓へ絵を貼る\n題は、絵へ「家」という文字を書いたもの\n題のフォントを「MS UI Gothic,20,太字」とする\n" +
            "コンソールへ題のフォントのサイズ&「/」&題のフォントの装飾を表示して改行する\n窓を閉じる\n", "20/太字\n")]
        // それ after a colon call on an untyped parameter is the call's value (was a parse error: #127 in the Launcher, the full compile stopped).
        [InlineData("犬を甲として作る\n甲を紹介する\n【X】を紹介する手順\n  X：鳴き声を得る\n  コンソールへそれを表示して改行する\n終わり\n" +
            "犬とは\n  鳴き声を得る手順\n    「ワン」を返す\n  終わり\n終わり\n", "ワン\n")]
        // A written fraction set to a whole-number property is rounded (x_full.exe cut it: 200, 300).
        // A Bitmap a plug-in gives (画像効果's ネガポジ反転したもの, held in a variable) is the 画像 its members are read on (x_full.exe
        // held the Bitmap: NullReferenceException in RdrCallSite.GetValue, and 「…を保存する」 found no procedure, #117).
        [InlineData("画は、スクリーンショットとして{0,0,30,20}を取り込んだもの\n反は、画像効果として画をネガポジ反転したもの\n片は、反から{0,0,10,5}を切り取ったもの\n" +
            "コンソールへ反の幅&「/」&片の大きさを表示して改行する\n", "30/{10,5}\n")]
        [InlineData("窓は、ウィンドウ()\n窓の高さを200.7とする\nタイマーをT1として作る\nT1の間隔を300.6とする\nコンソールへ窓の高さ&「/」&T1の間隔を表示して改行する\n窓を閉じる\n", "201/301\n")]
        // A number written before ： of a procedure it has none of is an error the program catches (x_full.exe was invalid IL and printed nothing).
        [InlineData("例外監視\n  Aは、3：倍にしたもの\n発生した場合\n  コンソールへ「捕捉」を表示して改行する\n監視終わり\nコンソールへ「後」を表示して改行する\n【X】を倍にする手順\n  X×2を返す\n終わり\n", "捕捉\n後\n")]
        // A variable made as a structure type (「期間は、日時期間形式」) is its empty value, and 後/前 on it are the periods after and before
        // (x_full.exe stored null in the 日時期間形式 field: a Mono JIT assertion aborted it).
        [InlineData("期間は、日時期間形式\nコンソールへ期間&「/」を表示する\n期間を「2028/3/1」を日時形式化したものと「2028/3/4 4:00」を日時形式化したものの日付差とする\n" +
            "コンソールへ期間から1日後&「/」を表示する\nコンソールへ期間から1日前を表示して改行する\n", "00:00:00/4.04:00:00/2.04:00:00\n")]
        // A date in an untyped parameter is the receiver of 日時形式's 日付差 and 日 (x_full.exe passed the boxed object as the struct's
        // this: a period of 740191 days, and with more on the date an InvalidProgramException for the whole procedure).
        [InlineData("A=「2028/3/1」を日時形式化したもの\nB=「2028/3/4 4:00」を日時形式化したもの\nAとBを見る\n【甲】と【乙】を見る手順\n  期は、甲と乙の日付差\n" +
            "  コンソールへ期&「/」&甲の日&「/」を表示する\n  コンソールへ期から1日後を表示して改行する\n終わり\n", "3.04:00:00/1/4.04:00:00\n")]
        // A variable set only in a procedure and read in the main code is that variable (x_full.exe took the word as its text: #130 L).
        [InlineData("設定する\nコンソールへL＋1&「/」&Lを表示して改行する\n設定する手順\n  Lは、7\n終わり\n", "8/7\n")]
        // × and － of whole numbers held in untyped parameters stay whole, widening past 整数 as ＋ does (x_full.exe counted them in double:
        // 6.402373705728E+15, 9.00719925474099E+15; and ＋ of two 整数 wrapped: -2147483648).
        [InlineData("コンソールへ18を階乗したもの&「/」を表示する\n9007199254740993を試す\n2147483647を試す\n【N】を階乗する手順\n  もし、Nが1以下なら\n    1を返す\n  もし終わり\n" +
            "  N×(N－1を階乗したもの)を返す\n終わり\n【N】を試す手順\n  コンソールへN－1&「/」&N×1&「/」&N＋1&「/」を表示する\n終わり\n",
            "6402373705728000/9007199254740992/9007199254740993/9007199254740994/2147483646/2147483647/2147483648/")]
        // A call leaving out a complement of a script procedure that may not be left out is #118 (x_full.exe ran it with A empty: -3, 後).
        [InlineData("例外監視\n  3を組む\n  コンソールへ「後」を表示して改行する\n発生した場合\n  コンソールへ「捕捉」&エラー情報の番号を表示して改行する\n監視終わり\n1と2を組む\n" +
            "【A】と【B】を組む手順\n  コンソールへA－Bを表示して改行する\n終わり\n", "捕捉118\n-1\n")]
        // A written text goes to 埋める's object[] as the script's text (x_full.exe converted the .NET string: InvalidCastException).
        [InlineData("コンソールへ「<{0}>」を「x」で埋めたものを表示して改行する\n", "<x>\n")]
        // 無を返す after a loop gives 無 (the Launcher and x.exe gave the loop's last element: 3/2, the missing 9 found).
        [InlineData("Rは、{1,2,3}から9を見つけたもの\nFは、{1,2,3}から2を見つけたもの\nもしRが無なら\n  コンソールへ「無」を表示する\nもし終わり\nコンソールへR&「/」&Fを表示して改行する\n" +
            "【L】から【N】を見つける手順\n  Lのすべての要素について繰り返す\n    もし要素＝Nなら\n      要素を返す\n    もし終わり\n  繰り返し終わり\n  無を返す\n終わり\n", "無/2\n")]
        // A variable 行 added to an 配列 is the variable, not データ表's formal 行を (#118 in the Launcher and x.exe, #117 in x_full.exe), in the colon form too; a データ表 still takes 行を.
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n一覧は、{}\n行一覧は、{「甲」,「乙」}\n行一覧のすべての行について繰り返す\n  一覧へ行を加える\n  表へ行を加える\n" +
            "繰り返し終わり\n一覧：行を加える\n表：行を加える\nコンソールへ表の行数&一覧を表示して改行する\n", "3{甲,乙,乙}\n")]
        // So is a procedure's 行 added to its 【帳】, 種類 unknown (#118), and 行 before the receiver (「行を一覧へ加える」: #0).
        [InlineData("【帳】へ【行】を記す手順\n  帳へ行を加える\n  帳：行を加える\n終わり\n一覧は、{}\n一覧へ「あ」を記す\n行は、「う」\n行を一覧へ加える\nコンソールへ一覧を表示して改行する\n", "{あ,あ,う}\n")]
        // 増やす and 減らす on a 辞書's or an array's element holding a text that holds a number count it (x_full.exe: #117, with だけ a NullReferenceException).
        [InlineData("家計は、辞書\n家計の「光熱費」を「12000」とする\n家計の「光熱費」を増やす\n家計の「光熱費」を「20」だけ減らす\nL={「5」}\nLの1を2だけ増やす\n" +
            "コンソールへ家計の「光熱費」&「/」&Lを表示して改行する\n", "11981/{7}\n")]
        // A whole variable given a fraction to count by in a text or a loop's element keeps it (x_full.exe cut the variable back to 整数: 200/4).
        [InlineData("C=0\nD=「200.5」\nCをDだけ増やす\nF=0\n{1.5,2}のすべての値について繰り返す\n  Fを値だけ増やす\n繰り返し終わり\nコンソールへC&「/」&Fを表示して改行する\n", "200.5/3.5\n")]
        // A whole variable counted by a 辞書's element in brackets, a call bound only when run, keeps the fraction (x_full.exe kept the variable 整数: 2/-2).
        [InlineData("在庫は、辞書\n在庫の「a」を2.5とする\n合計は、0\n合計を在庫(「a」)だけ増やす\nN=1\nNを在庫(「a」)だけ減らす\nコンソールへ合計&「/」&Nを表示して改行する\n", "2.5/-1.5\n")]
        // A date assigned from another variable is a copy: adding days to it leaves the first as it was (the Launcher and x.exe changed all three: 3/16-3/16-3/16).
        [InlineData("貸出日=「2028/3/1」を日時形式化したもの\n返却日=貸出日\n返却日へ14日足す\n控えを貸出日とする\n控えへ1日足す\n" +
            "コンソールへ(貸出日を「M/d」で整えたもの)&「-」&(返却日を「M/d」で整えたもの)&「-」&(控えを「M/d」で整えたもの)を表示して改行する\n", "3/1-3/15-3/2\n")]
        // A date set on an object's field or given to a procedure is a copy: 足す there leaves the caller's date (the Launcher and x.exe: 3/14-3/14).
        [InlineData("予約日=「2028/3/1」を日時形式化したもの\n本を甲として作る\n甲の借りた日を予約日とする\n甲：10を延ばす\n予約日を締切にする\n" +
            "コンソールへ(予約日を「M/d」で整えたもの)&「-」&(甲の借りた日を「M/d」で整えたもの)を表示して改行する\n本とは\n  +借りた日\n" +
            "  【数】を延ばす手順\n    借りた日へ数日足す\n  終わり\n終わり\n【日】を締切にする手順\n  日へ3日足す\n終わり\n", "3/1-3/11\n")]
        // A list's date taken by a loop or a variable is a copy, in a procedure's argument too (x_full.exe moved the list's date: 3/6-3/6).
        [InlineData("一覧は、{「2028/3/1」を日時形式化したもの}\n一覧のすべての日について繰り返す\n  日へ1日足す\n繰り返し終わり\nX=一覧の1\nXを締切にする\nXへ1日足す\n" +
            "コンソールへ(一覧の1を「M/d」で整えたもの)&「-」&(Xを「M/d」で整えたもの)を表示して改行する\n【日】を締切にする手順\n  日へ3日足す\n終わり\n", "3/1-3/2\n")]
        // Months and years added to a copy of a loop's date move the copy only (x_full.exe left it unchanged: 3/1-2028/3/1).
        [InlineData("一覧は、{「2028/3/1」を日時形式化したもの}\n一覧のすべての日について繰り返す\n  延長は、日\n  延長へ1ヶ月足す\n  延長へ1年足す\n" +
            "  コンソールへ(日を「M/d」で整えたもの)&「-」&(延長を「yyyy/M/d」で整えたもの)を表示して改行する\n繰り返し終わり\n", "3/1-2029/4/1\n")]
        // A plug-in's procedure called on nothing (an attachment a mail lacks) is #117 (x_full.exe: a bare Exception, #901, and its stack trace).
        [InlineData("手紙は、メール管理で「Subject: x」を解析したもの\n添付は、手紙の添付ファイル一覧の1番目\n" +
            "例外監視\n  添付を「.」へ保存する\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "117\n")]
        // A noun procedure's complement after の on a value typed only when run (「Xの1桁パーセント形式」, 「2でXの対数」) is the procedure's
        // (the Launcher read 1桁 apart: #118, 「2で」 a parse error; LanderoCompile stopped with 〔193〕).
        [InlineData("【X】を見る手順\n  コンソールへ(Xの1桁パーセント形式)&「/」&(2でXの対数)を表示して改行する\n終わり\n0.5を見る\n", "50.0 %/-1\n")]
        // A written fraction of more digits than a 浮動小数 holds is the number written (were 123456.8/123456.8/1,234,567.88/12345.6787;
        // 12345.6800 in x_full.exe).
        [InlineData("残高は、123456.78\nX=1234567.891\nコンソールへ残高&「/」&残高＋0.01&「/」&(Xを「#,##0.00」へ整えたもの)&「/」&(12345.6789を「0.0000」へ整えたもの)を表示して改行する\n",
            "123456.78/123456.79/1,234,567.89/12345.6789\n")]
        // A number added to a list box, written and through a procedure's parameter, is its text (the Launcher: #117 between 加える's
        // string and string[]; x_full.exe took string[], which a number became no array of: ArgumentNullException).
        [InlineData("リストボックスをリスト1として作る\nリスト1へ12を加える\n3.5を登録する\nコンソールへリスト1の一覧を表示して改行する\n" +
            "【項目】を登録する手順\n  リスト1へ項目を加える\n終わり\n", "{12,3.5}\n")]
        // A plug-in property refusing its value (タイマー's 間隔 of -5) is #901 at its line, as a procedure's error (the Launcher: 2 at line 0).
        [InlineData("タイマーをT1として作る\n例外監視\n  T1の間隔を-5とする\n発生した場合\n  コンソールへエラー情報の番号&「/」&エラー情報の行番号を表示して改行する\n監視終わり\n", "901/3\n")]
        // A procedure with no 返す, or with a bare 「返す」, gives its それ to the caller's それ; one whose それ is 無 leaves it (x_full.exe left it: //).
        [InlineData("3を倍にする\nコンソールへそれ&「/」を表示する\n-3を調べる\nコンソールへそれ&「/」を表示する\n3を見る\nコンソールへそれを表示して改行する\n" +
            "【X】を倍にする手順\n  X×2\n終わり\n【X】を調べる手順\n  X＋1\n  もしX＜0なら\n    返す\n  もし終わり\n  X＋2\n終わり\n【X】を見る手順\n  Y＝X\n終わり\n", "6/-2/-2\n")]
        // A データ行's cell by its column's number, 「行の2列を取得」, on a row held from 「表の1行を取得」 and in a loop (x_full.exe: 「手順 取得@データベースクエリ形のレシーバが無です」).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n表へ「値」という列を加える\n表へ{「甲」,1.5}を加える\n行は、表の1行を取得\nコンソールへ(行の2列を取得したもの)&「/」を表示する\n" +
            "表の行一覧のすべての行について繰り返す\n  行の1列を取得する\n  コンソールへそれを表示して改行する\n繰り返し終わり\n", "1.5/甲\n")]
        // A データ行's cell set by its column's name with 設定, 「行の「名」へ「乙」を設定する」, on a loop's 行 over 表の行一覧 and on a row held from
        // 「表の1行を取得」 (x_full.exe: 「手順 設定@データ行のレシーバが無です」 and the cell kept; LanderoCompile stopped with 〔193〕 on the held row).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n表へ「値」という列を加える\n表へ{「甲」,1}を加える\n表の行一覧のすべての行について繰り返す\n  行の「名」へ「乙」を設定する\n繰り返し終わり\n" +
            "Rは、表の1行を取得\nRの「値」へ2.5を設定する\nコンソールへ表の一覧を表示して改行する\n", "{{乙,2.5}}\n")]
        // A データ行's cell by its column's name on a row held from 「表の1行を取得したもの」, a date one a date (LanderoCompile stopped with 〔193〕).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n列は、表へ「日」という列を加えたもの\n列のデータ型を日時形式とする\n表へ{「甲」,「2028/3/1」}を加える\n" +
            "一件は、表の1行を取得したもの\n一件の「名」へ「乙」を設定する\n日は、一件の「日」\n日へ14日足す\nコンソールへ一件の1列を取得したもの&(日を「M/d」で整えたもの)を表示して改行する\n", "乙3/15\n")]
        // A 固定小数 cell (a database's NUMERIC) in ×, ＋ and ÷ is reckoned as the Launcher reckons it (x_full.exe: 241.00/121.50, in decimal).
        [InlineData("表は、データ表()\n列は、表へ「値」という列を加えたもの\n列のデータ型を固定小数とする\n表へ{「120.50」}を加える\n表の行一覧のすべての行について繰り返す\n" +
            "  コンソールへ行の「値」×2&「/」&行の「値」＋1&「/」&行の「値」÷4を表示して改行する\n繰り返し終わり\n", "241/121.5/30.125\n")]
        // A typed cell set through a bracket from a computed value, 「者の(欄)を者の(欄)＋1とする」 and through a variable, is stored as the column's
        // type (x_full.exe: #901 Couldn't store <101> in 点 Column. Expected type is Int32, <2.5> Decimal, and the cells kept).
        [InlineData("表は、データ表()\n列は、表へ「点」という列を加えたもの\n列のデータ型を整数とする\n列2は、表へ「率」という列を加えたもの\n列2のデータ型を固定小数とする\n" +
            "表へ{100,「1.50」}を加える\n欄は、「点」\n欄2は、「率」\n表の行一覧のすべての者について繰り返す\n  者の(欄)を者の(欄)＋1とする\n  値は、者の(欄)＋1\n" +
            "  者の(欄)を値とする\n  者の(欄2)を者の(欄2)＋1とする\n繰り返し終わり\nコンソールへ表の一覧を表示して改行する\n", "{{102,2.5}}\n")]
        // A date or ○/× set into a 日時形式 or 真偽値 cell, by 設定, とする, a bracket and the colon form, is stored as the column's type, as
        // 「表へ{日,×}を加える」 stores it (all three: #901 Couldn't store <03/04/2028 …> in 日 Column. Expected type is DateTime, <×(真偽値)> Boolean).
        [InlineData("表は、データ表()\n列は、表へ「日」という列を加えたもの\n列のデータ型を日時形式とする\n列2は、表へ「可」という列を加えたもの\n列2のデータ型を真偽値とする\n" +
            "表へ{「2028/3/1」,○}を加える\nRは、表の1行を取得したもの\n日は、Rの「日」\n日へ3日足す\nRの「日」へ日を設定する\nRの「可」を×とする\n" +
            "コンソールへ(Rの「日」を「M/d」で整えたもの)&Rの「可」&「/」を表示する\n欄は、「日」\n日へ1日足す\nRの(欄)を日とする\nR:「可」へ○を設定する\n" +
            "コンソールへ(Rの「日」を「M/d」で整えたもの)&Rの「可」を表示して改行する\n", "3/4×/3/5○\n")]
        // A script's procedure on a loop's element, its verb (登録) one a plug-in's [自分を] procedure has too, is called in the statement and
        // …したもの forms (the plug-in's was bound: nothing printed, and a NullReferenceException in x_full.exe).
        [InlineData("{80}のすべての値について繰り返す\n  コンソールへ(値を登録したもの)&「/」を表示する\n  値を登録する\n繰り返し終わり\nコンソールへ「終」を表示して改行する\n" +
            "【点】を登録する手順\n  コンソールへ「呼」を表示する\n  点を返す\n終わり\n", "呼80/呼終\n")]
        // A script's 【曲】を再生する手順 is called over 効果音's 再生 of the same verb, for a number, a loop's text and a written text
        // (the Launcher and x.exe: #117 between the two for 5, the texts silently to 効果音's; x_full.exe took 効果音's for 「秋」).
        [InlineData("5を再生する\n{「春」}のすべての曲について繰り返す\n  曲を再生する\n繰り返し終わり\n「秋」を再生する\nコンソールへ「終」を表示して改行する\n" +
            "【曲】を再生する手順\n  コンソールへ曲&「/」を表示する\n終わり\n", "5/春/秋/終\n")]
        // A colon call on a loop's element in a 種類's procedure runs the element's own procedure, its verb (計算) one a plug-in's
        // [自分を] procedure has too (the Launcher: シート's 計算, #118 and 0; x_full.exe: FileNotFoundException Landero.Office).
        [InlineData("品をりんごとして作る\nりんごの値段を6とする\nかごを袋として作る\n袋の一覧を{りんご}とする\nコンソールへ袋：合計を計算したものを表示して改行する\n" +
            "品とは\n  +値段\n  小計を計算する手順\n    値段を返す\n  終わり\n終わり\nかごとは\n  +一覧\n  合計を計算する手順\n    計は0\n" +
            "    一覧のすべての品について繰り返す\n      計を品：小計を計算したものだけ増やす\n    繰り返し終わり\n    計を返す\n  終わり\n終わり\n", "6\n")]
        // A 辞書's element in brackets, 「予算の(分類)」 and 「売上(「東」)」, is the element (x_full.exe: #130 and nothing, and 整える on 1234567 left it so).
        [InlineData("予算は、辞書\n予算へ「交通」として300を設定する\n分類は、「交通」\n売上は、辞書\n売上(「東」)を1234567とする\n" +
            "コンソールへ予算の(分類)&「/」&(売上(「東」)を「#,0」へ整えたもの)を表示して改行する\n", "300/1,234,567\n")]
        // 「予算の(分類)を500とする」 sets the element that 「予算の(分類)」 reads (the Launcher and x.exe: #901 member 辞書.分類 not found).
        [InlineData("予算は、辞書\n予算へ「交通」として300を設定する\n分類は、「交通」\n予算の(分類)を500とする\nコンソールへ予算の(分類)を表示して改行する\n", "500\n")]
        // A bracket on a 辞書 handed to a procedure and on a データ行 (held and a loop's) is the element its value names, read and set
        // (x_full.exe: the 辞書's read empty, 整える #117, a new key 名; the row's #130 and #901 Column '列名' does not belong to table).
        [InlineData("予算は、辞書\n予算へ「交通」として1800を設定する\n予算を見る\n帳は、データ表()\n帳へ「値」という列を加える\n帳へ{1.5}を加える\n列名は、「値」\n" +
            "一件は、帳の1行を取得したもの\n一件の(列名)を50とする\n帳の行一覧のすべての行について繰り返す\n  コンソールへ行の(列名)&「/」を表示する\n  行の(列名)を60とする\n" +
            "繰り返し終わり\nコンソールへ帳の一覧を表示して改行する\n【表】を見る手順\n  名は、「交通」\n  コンソールへ(表の(名)を「#,0.00」へ整えたもの)&「/」を表示する\n" +
            "  表の(名)を2000とする\n  コンソールへ表の(名)&表の見出し&「/」を表示する\n終わり\n", "1,800.00/2000{交通}/50/{{60}}\n")]
        // An each-loop's variable another statement typed takes the elements as 「X=…」 does (the Launcher and x.exe: #115 整数, 値, 浮動小数; x_full.exe: 1:2 twice).
        [InlineData("値は、0\nL={1.5,2.25}\nLのすべての値について繰り返す\n  コンソールへ「1:」&値を表示して改行する\n繰り返し終わり\n" +
            "計は、0\n{「甲」,「乙」}のすべての計について繰り返す\n  コンソールへ計を表示する\n繰り返し終わり\n", "1:1.5\n1:2.25\n甲乙")]
        // 「欄(「点」)を50とする」 on a loop's データ行 sets its cell (the Launcher and x.exe: #115 辞書, 欄, データ行; x_full.exe: #901 for each row).
        [InlineData("票は、データ表()\n票へ「名」という列を加える\n票へ「点」という列を加える\n票へ{「甲」,1}を加える\n票へ{「乙」,2}を加える\n" +
            "票の行一覧のすべての欄について繰り返す\n  欄(「点」)を50とする\n繰り返し終わり\nコンソールへ票の一覧を表示して改行する\n", "{{甲,50},{乙,50}}\n")]
        // A bracket holding an outer loop's element on a loop's データ行 is the cell its value names, read and set (x_full.exe took it as
        // the position: #115 for 山田 and 佐藤, and 1 set in 名).
        [InlineData("帳は、データ表()\n帳へ「名」という列を加える\n列は、帳へ「点」という列を加えたもの\n列のデータ型を整数とする\n帳へ{「山田」,70}を加える\n" +
            "帳へ{「佐藤」,80}を加える\n{「点」}のすべての科について繰り返す\n  計は、0\n  帳の行一覧のすべての人について繰り返す\n    計は、計＋人の(科)\n" +
            "    人の(科)を1とする\n  繰り返し終わり\n  コンソールへ計&帳の一覧を表示して改行する\n繰り返し終わり\n", "150{{山田,1},{佐藤,1}}\n")]
        // An array's element by a text holding a number, 「列の「2」」, is the element it sets (the Launcher and x.exe: nothing).
        [InlineData("列は、{10,20,30}\nコンソールへ列の「2」&「/」&列(「3」)を表示して改行する\n", "20/30\n")]
        // 「乙の「2」を50とする」 sets that element (x_full.exe set a member named 2 and left the array as it was).
        [InlineData("乙は、{10,20,30}\n乙の「2」を50とする\nコンソールへ乙を表示して改行する\n", "{10,50,30}\n")]
        // ＋ of a number and a text into a number variable is #115 and the variable keeps its value; 「A＋B＋1」 on two texts joins
        // (x_full.exe read the joined digits back as a number: 12080, and added: 1231).
        [InlineData("合計は、0\n例外監視\n  {「120」,「80」}のすべての行について繰り返す\n    合計は、合計＋行\n  繰り返し終わり\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n" +
            "監視終わり\nA=「12」\nB=「30」\nコンソールへ合計&「/」&A＋B＋1を表示して改行する\n", "115/0/12301\n")]
        // An element of an array's element, read and set (「Dの1の2」, 「Dの2(1)」, a loop's 項の1, a 辞書 in an array by its key; LanderoCompile stopped with 〔193〕).
        [InlineData("D={{「a」,1},{「b」,2.5}}\nDの1の2を5とする\nDのすべての項について繰り返す\n  コンソールへ項の1&(項の2＋1)&「/」を表示する\n繰り返し終わり\n" +
            "辞は、辞書\n辞の「n」を4.5とする\nL={辞}\nLの1の「m」を「x」とする\nコンソールへDの2(1)&Lの1の「n」&辞の「m」を表示して改行する\n", "a6/b3.5/b4.5x\n")]
        // A variable named like a member (個数, 見出し) leaves the receiver's member, as the Launcher takes it first (x_full.exe: #123 0, 3, and an empty 見出し).
        [InlineData("点数一覧は、{72,88,95}\n個数は、点数一覧の個数\n在庫は、辞書\n在庫へ「栗」として3を設定する\n見出しは、「x」\n" +
            "コンソールへ個数&「/」&在庫の見出しを表示して改行する\n", "3/{栗}\n")]
        // A plug-in's procedure called on an object holding nothing (a 話者 from a missing 辞書 key) is #310, as in the Launcher (x_full.exe: a NullReferenceException, 901).
        [InlineData("一覧は、辞書\n係は、話者()\n係は、一覧の「店員」\n例外監視\n  係が「閉店です」と話す\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "310\n")]
        // A window 種類's own name in its 初期化する (「ボタン1の親を窓に変える」, as the designer writes it) is the window being made (x_full.exe: a stack overflow).
        [InlineData("コンソールへ窓のボタン1の親の内容を表示して改行する\n窓を閉じる\n窓とは\n  ウィンドウを継承する\n  はじめ手順\n    初期化する\n  終わり\n" +
            "  初期化する手順\n    内容は「窓題」\n    ボタン1というボタンを作る\n    ボタン1の親を窓に変える\n  終わり\n終わり\n", "窓題\n")]
        // A word set by 変える in a window 種類's procedure (「題名を「窓題」に変える」, as the designer writes it) is kept on the window and
        // read in its other procedures (x_full.exe set nothing and read the word itself: 題名).
        [InlineData("窓:初期化する\n窓:見せる\n窓を閉じる\n窓とは\n  ウィンドウを継承する\n  初期化する手順\n    題名を「窓題」に変える\n  終わり\n" +
            "  見せる手順\n    コンソールへ題名を表示して改行する\n  終わり\n終わり\n", "窓題\n")]
        // A 種類's field set from outside to a text holding a number or a fraction keeps it (x_full.exe kept the field typed by its
        // starting value: the text became nothing, 2.5 was cut to 2).
        [InlineData("箱とは\n  +重さ=1.5\n  +数=2\n終わり\n甲は、箱()\n甲の重さを「4.2」とする\n甲の数を2.5とする\nコンソールへ甲の重さ&「/」&甲の数を表示して改行する\n", "4.2/2.5\n")]
        // So does one of a 種類 written after the main code (x_full.exe cut 2.5 to 2, the starting value typing the field afterwards).
        [InlineData("甲は、品()\n甲の重さを2.5とする\n甲の名を5とする\nコンソールへ甲の重さ&「/」&甲の名を表示して改行する\n品とは\n  +重さ=1\n  +名=「」\n終わり\n", "2.5/5\n")]
        // それ after 「ボタン1というボタンを作る」 in a window 種類 is the button (x_full.exe: #901 Object reference not set, the part given to its driver wrapped).
        [InlineData("窓:初期化する\n窓を閉じる\n窓とは\n  ウィンドウを継承する\n  初期化する手順\n    ボタン1というボタンを作る\n    それの内容を「OK」とする\n" +
            "    コンソールへボタン1の内容を表示して改行する\n  終わり\n終わり\n", "OK\n")]
        // A verb after の with its values left out is #127, and 警告音を鳴らす without 効果音で #118 naming the one written so (x_full.exe: #130, and #117 listing every 鳴らす).
        [InlineData("例外監視\n  10の剰余演算\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  警告音を鳴らす\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "127/118\n")]
        // The number 例外監視 reads for a text operand holding no number in a phrase of another statement is 127, for a calculation of its
        // own 130, and for an array's element read out of its range 2 (x_full.exe: 130, and 123).
        [InlineData("S=「abc」\nA={1,2}\n" + "例外監視\n  X=S×2\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  コンソールへS－1を表示して改行する\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  X=A(0)＋1\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  S×2\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n", "127/127/2/130/")]
        // A failed element read (「Xの2」 on a number, a 辞書's 「D(1)」, 「Dの1番目」) in a phrase of another statement is 127 in 例外監視, of its own 130 (x_full.exe: 130).
        [InlineData("X=5\nD=辞書\n" + "例外監視\n  Y=Xの2\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  Y=D(1)\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  Y=Dの1番目\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  Xの2\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n", "127/127/127/130/")]
        // A plug-in's global noun procedure the parser could not fit (「3のスペース」, 「0.5のパーセント形式」 with its 桁 left out) fails when run: #118, or
        // nothing when one takes the value, and 127 in a phrase of another statement (LanderoCompile refused x_full.exe with 〔193〕).
        [InlineData("もし1=2なら\n  X=3のスペース\nもし終わり\n" + "例外監視\n  Y=3のスペース\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  3のスペース\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  0.5のパーセント形式\n  コンソールへ0.5のパーセント形式を表示する\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "コンソールへ「終」を表示して改行する\n", "127/118/127/終\n")]
        // So does one on a value typed only when run (an untyped 【X】, a variable given a text and then a タイマー) that none of its procedures
        // takes, and a [既定] value that converts to none (x_full.exe called the procedure without it: "", "0 %", 0); a text's 行数 is read.
        [InlineData("【X】を試す手順\n  例外監視\n    Y=Xのスペース\n  発生した場合\n    コンソールへエラー情報の番号&「/」を表示する\n  監視終わり\n" +
            "  例外監視\n    Xのパーセント形式\n  発生した場合\n    コンソールへエラー情報の番号&「/」を表示する\n  監視終わり\n  コンソールへXの行数&「/」を表示する\n終わり\n3を試す\n" +
            "X=「あ」\nX=タイマー\n例外監視\n  Y=Xの行数\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  Xの行数\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\nコンソールへ「終」を表示して改行する\n", "127/118/1/127/118/終\n")]
        // この時 outside an event procedure (in 発生した場合) holds nothing, and the program goes on (LanderoCompile refused x_full.exe with 〔193〕;
        // its 番号 there is #119 in all three programs).
        [InlineData("例外監視\n  X=「あ」×2\n発生した場合\n  もし、この時が無なら\n    コンソールへ「無」を表示する\n  もし終わり\n  コンソールへこの時&「/」を表示する\n監視終わり\n" +
            "コンソールへ「終」を表示して改行する\n", "無/終\n")]
        // A member an array lacks (「数の要素数」) is read as its element by that word: #123 (x_full.exe: an empty value).
        [InlineData("数={1,2}\n例外監視\n  コンソールへ数の要素数を表示して改行する\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "123\n")]
        // A variable after の on a procedure's 【L】 (an array) and 【D】 (a 辞書), read and set, is the element its value gives (x_full.exe
        // read the member named i: #123 0, 3, set nothing on the array and a new key K on the 辞書).
        [InlineData("辞は、辞書\n辞の「a」を1とする\n{5,2,8}と辞を見る\n【L】と【D】を見る手順\n  iへ2から2まで繰り返す\n    K=「a」\n" +
            "    コンソールへLのi&「/」&DのK&「/」を表示する\n    Lのiを9とする\n    DのKを7とする\n  繰り返し終わり\n  コンソールへL&Dの「a」&Dの見出しを表示して改行する\n終わり\n", "2/1/{5,9,8}7{a}\n")]
        // An element read and set by several indices on a value typed only when run (a loop's 項(2,2), an untyped parameter's X(2,1) holding
        // an array or a 表配列; LanderoCompile stopped with 〔193〕, as the getter and setter by several indices, 246 and 247, are lost).
        [InlineData("A={{1,2},{3,4.5}}\n{A}のすべての項について繰り返す\n  コンソールへ項(2,2)＋1&「/」を表示する\n繰り返し終わり\nAを見せる\n" +
            "Tは表配列\nTの内容を「a,b\nc,d」とする\nTを見せる\n【X】を見せる手順\n  X(2,1)を「z」とする\n  コンソールへX(2,2)&X(2,1)&「/」を表示する\n終わり\n", "5.5/4.5z/dz/")]
        // An array in an array literal is that array, so a loop's element or 「Mの1の2」 sets it (x_full.exe's literal held a copy: {1,2,3}).
        [InlineData("B={1,2,3}\nL={B}\nLのすべての項について繰り返す\n  項(2)を7とする\n繰り返し終わり\nコンソールへBを表示して改行する\n" +
            "C={1,2,3}\nM={C}\nMの1の2を7とする\nコンソールへCを表示して改行する\n", "{1,7,3}\n{1,7,3}\n")]
        // A typed 表配列's cell read by row and column, T(2,1) (LanderoCompile stopped with 〔193〕: 2,1, as the plug-in's indexer was looked
        // up by the comma list's type and given the whole list for its parameter).
        [InlineData("Tは表配列\nTの内容を「a,b\nc,d」とする\nコンソールへT(2,1)&「/」&T(1,2)を表示して改行する\n", "c/b\n")]
        // An icon made from its bytes, held by a variable or an array's element, and a 期間 from a number take the constructor the value
        // converts to (x_full.exe: .ctor(Icon), the first, given a null icon, #901; 00:00:00).
        [InlineData("印は、プロデルアイコン(BASE64形式から「AAABAAEAAQEAAAEAIAAwAAAAFgAAACgAAAABAAAAAgAAAAEAIAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAP//AAAAAA==」をバイナリ配列へ変換したもの)\n列は、印をバイナリ配列で取得したもの\n" +
            "印2は、プロデルアイコン(列)\n箱は、{1}\n箱(1)は、列\n印3は、プロデルアイコン(箱(1))\n" +
            "コンソールへ(印2をバイナリ配列で取得したもの)の長さ&「/」&(印3をバイナリ配列で取得したもの)の長さ&「/」&日時期間形式(5)を表示して改行する\n", "70/70/5.00:00:00\n")]
        // それ after a もし whose case gave a value, and in a case after it, is that case's value when it ran, else それ before the もし
        // (x_full.exe read the case's value when it had not run: words counted into a 辞書 by それ were 〔PMessage.ExpectedKey〕).
        [InlineData("語一覧は、「a b a」を「 」で区切ったもの\n数は、辞書\n語一覧をそれぞれ繰り返す\n  もし数へそれが存在するかなら\n    数(それ)を増やす\n" +
            "  他なら\n    数(それ)を1とする\n  もし終わり\n繰り返し終わり\nコンソールへ数の内容を表示して改行する\n{「a」,「b」}をそれぞれ繰り返す\n" +
            "  もしそれ=「b」なら\n    「Q」の小文字\n  もし終わり\n  コンソールへそれを表示する\n繰り返し終わり\n「前」\nもし1=2なら\n  「後」\n" +
            "他でもし1=1なら\n  コンソールへそれを表示する\nもし終わり\nコンソールへそれを表示して改行する\n", "a=2\nb=1\naq前前\n")]
        // 「Lのiを増やす」 on an array counts the element the variable names, with and without an amount (x_full.exe set a member named i: {1,2}).
        [InlineData("L={1,2}\ni=2\nLのiを増やす\nLのiを0.5だけ減らす\nコンソールへLを表示して改行する\n", "{1,2.5}\n")]
        // 「表(i)(3)を増やす」 on an array's array counts from the element's value (x_full.exe counted from nothing: 1, and -3).
        [InlineData("表は、{{1,2,3},{4,5,6}}\ni=2\n表(i)(3)を増やす\n表(i)(2)を3だけ減らす\nコンソールへ表を表示して改行する\n", "{{1,2,3},{4,2,7}}\n")]
        // それ after 増やす/減らす on a 辞書's or array's element is the number counted (減らす, or with だけ), and stays as it was after
        // 「…を増やす」, as when run (x_full.exe: the other way round; in a loop 「数(それ)を増やす」 then 「数(それ)を1とする」 gave a=2 and #130).
        [InlineData("数は、辞書\n数(「a」)を5とする\nL={1,2.5}\n「前」\n数(「a」)を2だけ増やす\nコンソールへそれを表示する\n数(「a」)を減らす\n" +
            "コンソールへそれを表示する\n「前」\nLの1を増やす\nコンソールへそれを表示する\nLの2を0.5だけ減らす\nコンソールへそれを表示して改行する\n" +
            "{「a」}をそれぞれ繰り返す\n  数(それ)を増やす\n  数(それ)を1とする\n繰り返し終わり\nコンソールへ数の内容を表示して改行する\n", "76前2\na=1\n")]
        // それ after 「…をNだけ増やして、」 or 「…だけ減らして、」 on an element typed only when run (an array's, an array's array's, a 辞書's, an untyped
        // parameter's) is the number counted, as when run (x_full.exe: nothing, ///).
        [InlineData("M={5,6}\nMの1を2だけ増やして、それ&「/」をコンソールへ表示する\n表は、{{1,2},{3,4}}\n表(2)(1)を0.5だけ減らして、それ&「/」をコンソールへ表示する\n" +
            "D=辞書\nDの「k」を「5」とする\nDの「k」を1.5だけ増やして、それ&「/」をコンソールへ表示する\n{7,8}を数える\n" +
            "【L】を数える手順\n  Lの2を2だけ増やして、それをコンソールへ表示して改行する\n終わり\n", "7/2.5/6.5/10\n")]
        // それ after an element set (「帳(それ)は、7」, in a もし's case, 「…を8とする」, 「L(2)を9とする」) is the value set, and after 「Xは、7」
        // and 「Lの2は、5」 stays as it was, as when run (x_full.exe left それ after an element set: p/q/r/r/前/前).
        [InlineData("帳は、辞書\n{「p」,「q」}をそれぞれ繰り返す\n  帳(それ)は、7\n  コンソールへそれ&「/」を表示する\n繰り返し終わり\n{「r」}をそれぞれ繰り返す\n" +
            "  もし1=1なら\n    帳(それ)を「6」とする\n  もし終わり\n  コンソールへそれ&「/」を表示する\n  帳(それ)を8とする\n  コンソールへそれ&「/」を表示する\n" +
            "繰り返し終わり\nL={1,2,3}\n「前」\nL(2)を9とする\nコンソールへそれ&「/」を表示する\n「前」\nXは、7\nLの2は、5\nコンソールへそれ&Lを表示して改行する\n",
            "7/7/6/8/9/前{1,5,3}\n")]
        // A text with a bracket after の names the column or key by the text made when run (x_full.exe: 「行の「[列名]」」 #130, 「Dの「[K]」」 empty).
        [InlineData("表は、データ表()\n表へ「name」という列を加える\n表へ{「りんご」}を加える\n列名は、「name」\nD=辞書()\nDの「a」を1とする\nK=「a」\n" +
            "表の行一覧のすべての行について繰り返す\n  コンソールへ行の「[列名]」&「/」&行の(列名)&「/」&Dの「[K]」を表示して改行する\n繰り返し終わり\n", "りんご/りんご/1\n")]
        // 「行の「[列名]」を…とする」 sets the cell or key the text made when run names (the Launcher: #901 Member '…列名' not found).
        [InlineData("表は、データ表()\n表へ「name」という列を加える\n表へ{「りんご」}を加える\n列名は、「name」\nD=辞書()\nK=「a」\nDの「[K]」を3とする\n" +
            "表の行一覧のすべての行について繰り返す\n  行の「[列名]」を「みかん」とする\n  コンソールへ行の「name」&「/」&Dの「a」を表示して改行する\n繰り返し終わり\n", "みかん/3\n")]
        // 「L#1」 sets the element it reads, counted from 0, with は、, とする and 増やす, by one index or two (the Launcher and x.exe set
        // from 1: {25,31,30}, and #123 for L#0 and 表#i,0; x_full.exe set a member named 「i,0」, that is nothing).
        [InlineData("L={10,20,30}\nL#1を25とする\nL#0は、5\nL#2を増やす\n表は、{{1,2},{3,4}}\ni=1\n表#i,0を9とする\n表#0,1は、8\n表#1,1を増やす\n" +
            "コンソールへL&L#1&表&表#i,0&「/」を表示する\n{7,8}を変える\n【X】を変える手順\n  X#0を9とする\n  X#1を増やす\n  コンソールへX&X#0を表示して改行する\n終わり\n",
            "{5,25,31}25{{1,8},{9,5}}9/{9,9}9\n")]
        // 「AのN番目」 on a 辞書 is #130, on an array its element, on a text its character as a verb's complement reads it
        // (「Y=Sの2番目」 and 「「Y:」&Sの1番目」 were #130 in all three).
        [InlineData("D=辞書\nD(「a」)を3とする\n例外監視\n  X=Dの2番目\n  コンソールへ「値」を表示して改行する\n発生した場合\n  コンソールへ「捕捉」を表示して改行する\n監視終わり\n" +
            "S=「abc」\n例外監視\n  Y=Sの2番目\n  コンソールへYを表示して改行する\n発生した場合\n  コンソールへ「捕捉」を表示して改行する\n監視終わり\n" +
            "コンソールへ「Y:」&Sの1番目を表示して改行する\nL={5,6}\nコンソールへLの2番目を表示して改行する\n", "捕捉\nb\nY:a\n6\n")]
        // A grid's cell and row are driven by Landero.Data.Grid though the script names only 表部品 (x_full.exe: #130, #130, #901, {{a,b},{,}}).
        [InlineData("窓は、ウィンドウ()\n表は、表部品()\n窓へ表を貼る\n表の一覧を{{「a」,「b」}}とする\n窓を表示する\nX=表のCurrentCell\nXの内容を「y」とする\n" +
            "W=表のRowsの0\nコンソールへWの内容一覧を表示して改行する\nC=Wのセル一覧の2\nCの内容を「z」とする\nコンソールへ表の一覧を表示して改行する\n窓を閉じる\n", "{y,b}\n{{y,z},{,}}\n")]
        // 「A(i)(j)を…とする」 sets the element of an element, as 「A(i)(j)は、…」 does (LanderoCompile stopped on #496, and neither program was made).
        [InlineData("表は、{{1,2},{3,4}}\n表(1)(2)を10とする\nD=辞書\nD(「a」)を{1,2}とする\nD(「a」)(2)を7とする\nコンソールへ表&D(「a」)を表示して改行する\n", "{{1,10},{3,4}}{1,7}\n")]
        // 「棚(1)(「色」)を…とする」 (and は、) sets a key of a 辞書 held in an array, as 「棚(1)の「色」を…」 does (the Launcher and x.exe: #124 棚(1)).
        [InlineData("棚は、{辞書(),辞書()}\n棚(1)(「色」)を「赤」とする\n棚(2)(「名」)は、「花子」\nコンソールへ棚(1)(「色」)&棚(2)の「名」を表示して改行する\n", "赤花子\n")]
        // A データ行 held by an element, or in a variable, takes a bracketed column name or number (from 0) as x_full.exe does (the Launcher and x.exe: #124 表の行一覧(1), 〔KH〕 R).
        [InlineData("表は、データ表()\n表へ「a」という列を加える\n表へ「b」という列を加える\n表へ{「x」,「y」}を加える\n表の行一覧(1)(「a」)を「P」とする\nR=表の行一覧(1)\nR(1)を「Q」とする\nコンソールへ表の一覧を表示して改行する\n", "{{P,Q}}\n")]
        // A procedure of the script named by a word that a plug-in's procedures take with を (番号を, 行を) is called inside an
        // element's brackets (the Launcher: #127 番号を, LanderoCompile refused x_full.exe).
        [InlineData("果物は、{「りんご」,「みかん」,「もも」}\nコンソールへ果物(番号を得る)&果物(行を得る)を表示して改行する\n" +
            "番号を得る手順\n  3を返す\n終わり\n行を得る手順\n  1を返す\n終わり\n", "ももりんご\n")]
        // 「…から行の1列を取得したもの」: 取得 with an ordinal with its receiver leaves から (or として) to the outer verb (#117 置換 in the Launcher, #117 取得 in x_full.exe).
        [InlineData("表は、データ表()\n表へ「a」という列を加える\n表へ{「x」}を加える\n行は、表の1行を取得したもの\nコンソールへ「x7x」から行の1列を取得したものを「y」へ置換したものを表示して改行する\n", "y7y\n")]
        // A type word that names no type (テキストボックス), made alone or by a window's 作る, is #305 with the word when run (LanderoCompile
        // stopped with 〔193〕, and x_full.exe's 作る was given nothing: #901).
        [InlineData("ウィンドウを窓として作る\n例外監視\n  テキストボックスを欄として作る\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  窓へ欄というテキストボックスを作る\n発生した場合\n  コンソールへエラー情報の番号&「 」&エラー情報のメッセージを表示して改行する\n監視終わり\n窓を閉じる\n", "305/305 #305 テキストボックス")]
        // 「M：6を2で割ったもの」 on a receiver whose 種類 is known only when run calls the 種類's own 割る, as x_full.exe does (the
        // Launcher and x.exe called 基本数学計算's and printed an empty line).
        [InlineData("計算機とは\n  【X】を【Y】で割る手順\n    X÷Yを返す\n  終わり\n終わり\n機械は、計算機\nコンソールへ機械を甲したものを表示して改行する\n" +
            "【M】を甲する手順\n  もしM：6を2で割ったものが3なら\n    コンソールへ「等しい」を表示して改行する\n  もし終わり\n  Z=M：6を2で割ったもの\n  コンソールへZを表示して改行する\n" +
            "  M：6を2で割ったものを返す\n終わり\n", "等しい\n3\n3\n")]
        // x_full.exe called 基本数学計算's 割る, linked when compiling, on it too (3: the row above cannot tell them apart); on a number all call that one.
        [InlineData("計算機とは\n  【X】を【Y】で割る手順\n    コンソールへ「自分」を表示して改行する\n    X÷Y+100を返す\n  終わり\n終わり\n機械は、計算機\n" +
            "コンソールへ9を甲したものを表示して改行する\nコンソールへ機械を甲したものを表示して改行する\n【M】を甲する手順\n  M：6を2で割ったものを返す\n終わり\n", "3\n自分\n103\n")]
        // So on one read from an array, which holds it wrapped (x_full.exe called 基本数学計算's 引く and 割る: 5/3.75).
        [InlineData("換算器とは\n  【a】から【b】を引く手順\n    a－b＋100を返す\n  終わり\n  【X】を【Y】で割る手順\n    X÷Y+100を返す\n  終わり\n終わり\n並びは、{換算器}\n" +
            "並びのすべての機について繰り返す\n  コンソールへ(機：9から4を引いたもの)&「/」&(機：7.5を2で割ったもの)を表示して改行する\n繰り返し終わり\n", "105/103.75\n")]
        // So on one read from a 辞書 by a bracket, or a variable given it, typed as a value (x_full.exe called 基本数学計算's 引く: 5/5.5).
        [InlineData("換算器とは\n  【a】から【b】を引く手順\n    a－b＋100を返す\n  終わり\n終わり\n表は、辞書\n表(「a」)は、換算器()\n機は、表(「a」)\n" +
            "コンソールへ(表(「a」)：9から4を引いたもの)&「/」&(機：9.5から4を引いたもの)を表示して改行する\n", "105/105.5\n")]
        // A variable given it takes the 種類's 整数 as the 倍浮動小数 基本数学計算's 引く typed it with (the Launcher and x.exe: #115 倍浮動小数, R, 整数).
        [InlineData("換算器とは\n  【a】から【b】を引く手順\n    a－b＋100を返す\n  終わり\n終わり\n機は、換算器\n機で差を見る\n" +
            "【M】で差を見る手順\n  R=M：20から3を引いたもの\n  コンソールへRを表示して改行する\n終わり\n", "117\n")]
        // So a text or an array it gives, in 「T=…」, 「Uは、…」, 「Vを(…)とする」 and on a 辞書's value (all three: #115 倍浮動小数, T, 文字列).
        [InlineData("換算器とは\n  【a】から【b】を引く手順\n    「差」&(a－b)を返す\n  終わり\n  【a】を【b】で割る手順\n    {a,b}を返す\n  終わり\n終わり\n表は、辞書\n" +
            "表(「a」)は、換算器()\nX=表(「a」)：20から3を引いたもの\n表(「a」)で見る\n【M】で見る手順\n  T=M：20から3を引いたもの\n  Uは、M：9を3で割ったもの\n" +
            "  Vを(M：20から3を引いたもの)とする\n  コンソールへT&U&Vを表示して改行する\n終わり\nコンソールへXを表示して改行する\n", "差17{9,3}差17\n差17\n")]
        // An error in the value of 「…したものを返す」, a colon call or a plain one, ends the 例外監視 around the call (the Launcher and x.exe printed A:[] and B:[], the handler not run).
        [InlineData("換は、換算器\n例外監視\n  コンソールへ「A:[」&(換で量ったもの)&「]」を表示して改行する\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  コンソールへ「B:[」&(「重い」を量ったもの)&「]」を表示して改行する\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n" +
            "換算器とは\n  【g】をポンドにする手順\n    g÷453を返す\n  終わり\n終わり\n【器】で量る手順\n  器：「重い」をポンドにしたものを返す\n終わり\n" +
            "【X】を量る手順\n  Xを摂氏にしたものを返す\n終わり\n【X】を摂氏にする手順\n  (X－32)÷1.8を返す\n終わり\n", "127/127\n")]
        // A 「…したもの」 with no complement is its procedure's call in a chain of & or + or ×, after a colon too, as 「W=量ったもの」 is
        // (the Launcher and x.exe: #127 量ったもの; LanderoCompile made no x_full.exe: 〔193〕).
        [InlineData("器は、換算器()\nコンソールへ「X:」&量ったもの&(1+量ったもの)&(量ったもの+1)を表示して改行する\nT=器：量ったもの×2\nコンソールへT&(器：倍にしたもの)を表示して改行する\n" +
            "量る手順\n  1.5を返す\n終わり\n換算器とは\n  量る手順\n    5を返す\n  終わり\n  倍にする手順\n    量ったもの×3を返す\n  終わり\n終わり\n", "X:1.52.52.5\n1015\n")]
        // A field never set (an untyped one) is 「」 as the Launcher compares it, outside its 種類 and inside (x_full.exe: ××/×, and no 空).
        [InlineData("丙は、器()\nもし丙の量が「」なら\n  コンソールへ「空/」を表示する\nもし終わり\nコンソールへ(丙の量＝「」)&(丙の量＝0)を表示して改行する\n丙：調べる\n" +
            "器とは\n  +量\n  調べる手順\n    コンソールへ(量＝「」)を表示して改行する\n  終わり\n終わり\n", "空/○×\n○\n")]
        // A library procedure giving no value whose value is used is #109, 127 in a 例外監視, and not run (x_full.exe: 届く/{1,2,3}).
        [InlineData("L={3,1,2}\n例外監視\n  M=Lを並べ替えたもの\n  コンソールへ「届く/」を表示する\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "コンソールへLを表示して改行する\n", "127/{3,1,2}\n")]
        // The value of a procedure with no 返す is #109 (127 in a 例外監視) and it is not run; called as a statement it runs (x_full.exe: 走/[]走/6).
        [InlineData("3を倍にする\n例外監視\n  X=休んだもの\n  コンソールへ「[」&X&「]」を表示する\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "休む\nコンソールへそれを表示して改行する\n休む手順\n  コンソールへ「走/」を表示する\n終わり\n【X】を倍にする手順\n  X×2を返す\n終わり\n", "127/走/6\n")]
        // A text the 種類's procedure gives is that text, also in a sum (x_full.exe took it as 基本数学計算's number: an empty E, then #130).
        [InlineData("換算器とは\n  【a】から【b】を引く手順\n    a&「-」&bを返す\n  終わり\n終わり\n甲は、換算器()\n甲を試す\n【M】を試す手順\n" +
            "  コンソールへ「E:」&(M：20から3を引いたもの)&「/」&((M：20.5から3を引いたもの)＋1)を表示して改行する\n終わり\n", "E:20-3/20.5-31\n")]
        // In a 例外監視 a script procedure whose argument fails is not run, only the handler is (the Launcher and x.exe: 見:[] first).
        [InlineData("例外監視\n  2.5を見せる\n  「重い」÷453を見せる\n発生した場合\n  コンソールへ「捕:」&エラー情報の番号を表示して改行する\n監視終わり\n" +
            "【v】を見せる手順\n  コンソールへ「見:[」&v&「]」を表示して改行する\n終わり\n", "見:[2.5]\n捕:127\n")]
        // On a receiver typed as a 種類 declared further down, the 種類's procedure is called (x_full.exe: the library's, 17/17.5).
        [InlineData("機は、換算器()\n機で見る\n【M:換算器】で見る手順\n  コンソールへ(M：20から3を引いたもの)&「/」&(M：20.5から3を引いたもの)を表示して改行する\n終わり\n" +
            "換算器とは\n  【a】から【b】を引く手順\n    a－b＋100を返す\n  終わり\n終わり\n", "117/117.5\n")]
        // 増やす and 減らす on an array's N番目 count that element, as on 「Lの2」 (the Launcher and x.exe: #117 with an amount; x_full.exe: #117, #310).
        [InlineData("L={5,6,7}\nLの1番目を増やす\nLの2番目を0.5だけ減らす\nコンソールへLを表示して改行する\nLの3番目を2だけ増やす\nコンソールへそれを表示して改行する\n", "{6,5.5,7}\n9\n")]
        // 減らす, or 増やす with だけ, on an element holding a text with no number counts from 0 (x_full.exe: #901, the elements kept 丁).
        [InlineData("L={「丁」}\nL(1)を減らす\nD=辞書()\nD(「a」)を「丁」とする\nD(「a」)を2だけ増やす\nコンソールへL&D(「a」)&それを表示して改行する\n", "{-1}22\n")]
        // A set or read through an element that is nothing is #124 or #127 (x_full.exe: 901/901).
        [InlineData("棚は、{辞書(),辞書()}\nL={{1}}\n例外監視\n  棚(3)(「色」)を「赤」とする\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  X=L(2)(1)\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "124/127\n")]
        // 「X：並べ替える」 on an array known only when run sorts it (x_full.exe: #901, 配列's 比較手順で並べ替える taken).
        [InlineData("X=「c b a」を「 」で区切ったもの\nX：並べ替える\nコンソールへXを表示して改行する\n", "{a,b,c}\n")]
        // A minus sign written against a number is part of it before の: 「-7の絶対値」 is 7, 「-16の平方根」 is (-16)'s (all three: -7, and -4 or #901 in x_full.exe).
        [InlineData("Y=-16の平方根\nコンソールへ-7の絶対値&「/」&Yを表示して改行する\n", "7/NaN\n")]
        // A noun procedure that does not fit on a 日時形式 fails when run (x_full.exe: invalid IL, the 日時形式 left unboxed, and nothing ran).
        [InlineData("A=「2028/1/31」を日時形式化したもの\n例外監視\n  G=Aの平均\n発生した場合\n  コンソールへ「捕/」を表示する\n監視終わり\nコンソールへAの年を表示して改行する\n", "捕/2028\n")]
        // 「Xの1番を消す」 and 「Xの2番へ…を挿入する」 on an array typed only at run time take that position (x_full.exe: #117, the array kept).
        [InlineData("一覧={{5,6.5,7}}\n一覧のすべての項について繰り返す\n  項の1番を消す\n  コンソールへ項&「/」を表示する\n繰り返し終わり\n{1,2}を見る\n" +
            "【X】を見る手順\n  Xの2番へ0.5を挿入する\n  Xの1番を消す\n  コンソールへXを表示して改行する\n終わり\n", "{6.5,7}/{0.5,2}\n")]
        // 存在しない on an untyped parameter holding a 辞書 (辞書's 存在するか) or an array (配列形's 存在) is the key's or element's absence
        // (x_full.exe: #118 存在 with 配列形's alone for the 辞書, and the array's 存在 not negated: ○/×).
        [InlineData("D=辞書\nDの「a」を1とする\nDを見る\n{1,2}を見る\n【X】を見る手順\n  コンソールへ(Xへ「a」が存在しない)&「/」を表示する\n  B=Xへ2が存在しない\n" +
            "  コンソールへBを表示する\n終わり\n", "×/○○/×")]
        // The same in a phrase of another statement is 127, on a 辞書 too, and #118 standing alone (x_full.exe: 118 in both).
        [InlineData("A=「2028/1/31」を日時形式化したもの\nD=辞書()\n例外監視\n  G=Aの平均\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  Aの平均\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n例外監視\n  H=Dの平均\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n", "127/118/127/")]
        // A データ行's cell set through a bracket holding a whole sum (「件(k＋1)を…」) takes the sum as the interpreter's 整数 (x_full.exe: #130, the cell kept).
        [InlineData("票は、データ表()\n票へ「名」という列を加える\n票へ「評」という列を加える\n票へ{「一郎」,「良」}を加える\n件は、票の1行を取得したもの\nk=0\n" +
            "件(k＋1)を「優」とする\nコンソールへ票の一覧を表示して改行する\n", "{{一郎,優}}\n")]
        // A call nothing fits in a phrase of another statement (「もしDへ「a」が存在するなら」 on a 辞書, with ：, 「もしFを1と2で交換するなら」) is 127 (x_full.exe: 118/118/117).
        [InlineData("D=辞書()\nF={1,2}\n例外監視\n  もしDへ「a」が存在するなら\n    コンソールへ「有」を表示する\n  もし終わり\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  もしD：「a」が存在するなら\n    コンソールへ「有」を表示する\n  もし終わり\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  もしFを1と2で交換するなら\n    コンソールへ「有」を表示する\n  もし終わり\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "127/127/127\n")]
        // An array's element read by a text holding no number is #123, by 「Lの0番目」 #2 with #123 inside, as by L(0) (x_full.exe: 2/123).
        [InlineData("L={1,2,3}\n例外監視\n  X=L(「a」)\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "例外監視\n  X=Lの0番目\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "123/2\n")]
        // A noun procedure on a value of its own 種類 without the value it may not go without (「G=Aの日付差」) is 127 in a phrase, and runs alone (x_full.exe: ran).
        [InlineData("A=「2028/1/31」を日時形式化したもの\n例外監視\n  G=Aの日付差\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\nAの日付差\nコンソールへAの年を表示して改行する\n", "127/2028\n")]
        // A colon call on an untyped value of a 種類 whose verb a global procedure also has runs the 種類's, on another 種類's object the
        // global one (x_full.exe: the global one's method called with the object as this, a native crash).
        [InlineData("計器とは\n  【n】を倍にする手順\n    「計」&nを返す\n  終わり\n終わり\n別とは\n  +量\n終わり\n【X】を倍にする手順\n  X×2を返す\n終わり\n" +
            "【箱】で【n】を用意する手順\n  箱：nを倍にしたものを返す\n終わり\nコンソールへ(計器()で7を用意したもの)&「/」&(別()で7.5を用意したもの)を表示して改行する\n", "計7/15\n")]
        // A whole sum past the 整数 range stored in a 整数 variable is #115, and one within it is stored (x_full.exe: #901, Convert's overflow).
        [InlineData("a=2147483646\nb=a＋1\n例外監視\n  c=b＋1\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\nコンソールへbを表示して改行する\n", "115/2147483647\n")]
        // A colon call on a loop's element in a 種類's procedure calls the element's procedure, found when run (x_full.exe: called on the
        // element as the linked 種類's object without a test, a native crash or the value of another).
        [InlineData("甲=結び()\n甲の値を0.5とする\n乙=結び()\n乙の値を1とする\n乙の子一覧={甲}\nコンソールへ乙：総和を出したもの&「/」を表示して改行する\n" +
            "結びとは\n  +値\n  +子一覧={}\n  総和を出す手順\n    t=値\n    子一覧のすべての各について繰り返す\n      s=各：総和を出したもの\n      t=t+s\n" +
            "    繰り返し終わり\n    tを返す\n  終わり\n終わり\n", "1.5/\n")]
        // A position not an 整数 (2.5, 4÷2 too) is #117 in 「Lの2.5番を消す」, the array kept; 「Lの2番を消す」 takes it (x_full.exe: 2.5 taken as 2, {1,3}).
        [InlineData("L={1,2,3}\n例外監視\n  Lの2.5番を消す\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\nコンソールへL&「/」を表示する\nLの2番を消す\nコンソールへLを表示して改行する\n", "117/{1,2,3}/{1,3}\n")]
        // Setting a field a 種類 does not have is #302 (x_full.exe: passed over).
        [InlineData("A=器()\n例外監視\n  Aの高さを3とする\n  コンソールへ「設定済/」を表示する\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n器とは\n  +量\n終わり\n", "302/")]
        // A text inserted at a position of an array typed only at run time goes into the array (x_full.exe: linked to リストボックス's, 「UnableToConvertFrom リストボックス」 and the array kept).
        [InlineData("組は、{{1,2},{3}}\n組のすべての列について繰り返す\n  列の1番へ「先」を挿入する\n繰り返し終わり\nコンソールへ組を表示して改行する\n", "{{先,1,2},{先,3}}\n")]
        // A colon call on a number or a text whose verb a global procedure has runs the global one (Launcher and x.exe: nothing, unrun).
        [InlineData("【X】を倍にする手順\n  X×2を返す\n終わり\n【箱】で【n】を用意する手順\n  箱：nを倍にしたものを返す\n終わり\n" +
            "コンソールへ(5で7を用意したもの)&「/」&(「abc」：8を倍にしたもの)を表示して改行する\n", "14/16\n")]
        // A 日時形式's procedure on a 辞書 entry read by brackets takes the date's address (x_full.exe: invalid IL, nothing printed).
        [InlineData("D=辞書()\nD(「開始」)を「2028/3/1」を日時形式化したものとする\nコンソールへ「始」を表示して改行する\nコンソールへD(「開始」)を「M月d日」で整えたものを表示して改行する\n", "始\n3月1日\n")]
        // 「…へ1日足したもの」 on a date known only when run is its 足したもの, the entry kept (x_full.exe: 足す, [] and the entry a day on).
        [InlineData("D=辞書()\nD(「開始」)を「2028/3/1」を日時形式化したものとする\nY=D(「開始」)へ1日足したもの\nコンソールへ「[」&Y&「]」&D(「開始」)の日を表示して改行する\n", "[03/02/2028 00:00:00]1\n")]
        // The count of an array a 辞書 entry holds (x_full.exe: #127 個数, the noun procedure 配列形.の個数 called without its keyword).
        [InlineData("E=辞書()\nE(「x」)を{1,2}とする\nK=「x」\nコンソールへE(「x」)の個数&E(K)の個数を表示して改行する\n", "22\n")]
        // A noun procedure without its 「…の」 value (「整数(s)」) is the interpreter's error, number 0 (x_full.exe: 0, no error).
        [InlineData("s=「12」\n例外監視\n  X=整数(s)\n  コンソールへ「E:」&Xを表示する\n発生した場合\n  コンソールへエラー情報の番号&「/」を表示する\n監視終わり\n" +
            "コンソールへ(12.5の整数)&「/」&(sの整数)&「/」&(「7.25」の整数)を表示して改行する\n", "0/12/12/7\n")]
        // 「D(k)と1.5を足したもの」 on a number known only when run is 基本数学計算's (x_full.exe: #127, the shared object's procedures passed over as given no object).
        [InlineData("D=辞書()\nD(「a」)を5とする\nコンソールへD(「a」)と1.5を足したものを表示して改行する\n", "6.5\n")]
        // An XML文章's element by its path on a document known only when run, a procedure's 【X】 or a 辞書 entry (x_full.exe: #130, only indexers tried).
        [InlineData("文書は、XML文章()\n文書へ「本」という要素を「丙」で作る\n【X】を読む手順\n  コンソールへ「A:」&Xの「/本」を表示する\n終わり\n文書を読む\n" +
            "D=辞書\nD(「x」)=文書\nコンソールへ「/F:」&D(「x」)の「/本」を表示して改行する\n", "A:丙/F:丙\n")]
        // A 表配列's 「Tの2番」 and 「Y=Tの1行」 are its rows (Launcher: #130 on 「Y=Tの1行」; x_full.exe: #130 on both).
        [InlineData("T={{1,2},{3,4}}を表配列化したもの\nコンソールへTの2番を表示する\nY=Tの1行\nコンソールへ「/」&Yを表示して改行する\n", "{3,4}/{1,2}\n")]
        // A list box's item removed and inserted at a position through a procedure's parameter (「Xのn番を消す」, 「X：1番を消す」, 「Xの1番へ語を挿入する」)
        // is the list box's procedure (x_full.exe: #118, 表配列's and 配列's taken, the position not counted as given).
        [InlineData("リストボックスを棚として作る\n棚へ「卵」を加える\n棚へ「塩」を加える\n棚へ「酢」を加える\n棚から2を外す\n棚へ「麦」を頭に置く\n棚へ5を頭に置く\n" +
            "コンソールへ棚の一覧を表示して改行する\n【X】から【n】を外す手順\n  Xのn番を消す\n  X：1番を消す\n終わり\n【X】へ【語】を頭に置く手順\n  Xの1番へ語を挿入する\n終わり\n", "{5,麦,酢}\n")]
        // 「Xの3文字から「c」を探したもの」 (and 「X：…」) on a text known only when run, a 種類's field and a loop's element finds it from there (x_full.exe: #127 探す,
        // the position's 「から」 not taken for 文字列's 「…文字から」 as its measure word was looked for).
        [InlineData("【X】を見る手順\n  コンソールへ(Xの3文字から「c」を探したもの)&「/」&(X：3文字から「c」を探したもの)&「/」&(Xの2文字から2文字取り出したもの)&「/」を表示する\n終わり\n" +
            "「abcdef」を見る\nB=箱()\nBの文を「xyzc」とする\nコンソールへBの文の2文字から「c」を探したもの&「/」を表示する\n並び={「abc」,「xc」}\n並びのすべての文について繰り返す\n" +
            "  コンソールへ文の2文字から「c」を探したもの&「/」を表示する\n繰り返し終わり\n箱とは\n  +文\n終わり\n", "3/3/bc/4/3/2/")]
        // 「X：{…}を加える」 on a データ表 known only when run adds the array as a row (x_full.exe: 加える's Hashtable taken, a segmentation fault).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n表へ「値」という列を加える\n表へ{「甲」,1}を加える\nD=辞書()\nD(「t」)=表\n" +
            "【X】を調べる手順\n  X：{「丁」,4}を加える\n  V={「丙」,3}\n  X：Vを加える\n  XへVを加える\n終わり\n表を調べる\nD(「t」)：{「戊」,5}を加える\nコンソールへ表の一覧を表示して改行する\n",
            "{{甲,1},{丁,4},{丙,3},{丙,3},{戊,5}}\n")]
        // A テキスト's procedure its driver テキストベース supplies, on a parameter known only when run (x_full.exe: #117 加える, nothing added).
        [InlineData("テキストを欄として作る\n欄へ「か」を付ける\nコンソールへ欄の内容を表示して改行する\n【X】へ【s】を付ける手順\n  Xへsを加える\n  Xの1文字へ「き」を挿入する\n終わり\n", "きか\n")]
        // ウィンドウ部品's 隠す and 表示する on a ボタン known only when run (x_full.exe: #117 隠す, the button kept shown).
        [InlineData("ボタン2は、ボタン\nボタン2:クリックする\nコンソールへボタン2の表示を表示して改行する\nボタン2を見せる\nコンソールへボタン2の表示を表示して改行する\n" +
            "【X】を見せる手順\n  Xを表示する\n終わり\nボタン2がクリックされた時の手順\n  発生元を隠す\n終わり\n", "×\n○\n")]
        // An array's element read by a fractional number (a number written, a variable, 3÷2) is the element at its whole part, 0.7 #2, as in the
        // interpreter, as 「Xの2.7番」 reads it (x_full.exe: rounded, 20/30/20/20/20/10).
        [InlineData("X={10,20,30,40}\nI=1.5\nコンソールへX(1.5)&「/」&X(2.7)&「/」&X(I)&「/」&X(3÷2)&「/」&Xの2.7番&「/」を表示する\n" +
            "例外監視\n  コンソールへX(0.7)を表示する\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", "10/20/10/10/20/2\n")]
        // A データ表's members and a text's 行数 on a 辞書 entry, as on a procedure's 【X】 (x_full.exe: 〔193〕 on 行数, no program written; #127 on 一覧).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n表へ{「甲」}を加える\nD=辞書\nD(「t」)=表\nD(「s」)=「a\nb」\n" +
            "コンソールへD(「t」)の行数&D(「t」)の列数&D(「t」)の一覧&D(「t」)の行一覧(1)の「名」&D(「s」)の行数を表示して改行する\n", "11{{甲}}甲2\n")]
        // A verb's one library procedure on a value typed only when run not of its 種類 is bound by the value's (x_full.exe: #901, cast to 辞書 and データ表).
        [InlineData("【X】を見る手順\n  Xから2.5を消す\n  コンソールへXを表示する\n終わり\n【T】を足す手順\n  例外監視\n    Tへ{5,6}を加える\n  発生した場合\n    コンソールへ「/」&エラー情報の番号を表示して改行する\n  監視終わり\n終わり\n{10,20,30,40}を見る\n{{1,2}}を表配列化したものを足す\n", "{10,30,40}/117\n")]
        // 「XへEを加える」 with a 辞書 on a データ表 known only when run adds it as a row, an array still so (x_full.exe: #901, a 加える other than Hashtable's taken).
        [InlineData("表は、データ表()\n表へ「名」という列を加える\n表へ「値」という列を加える\n表へ{「甲」,1}を加える\nE=辞書()\nE(「名」)=「辛」\nE(「値」)=8\n" +
            "【X】へ【R】を足す手順\n  XへRを加える\n  X：{「丁」,4.5}を加える\n終わり\n表へEを足す\n表へEを加える\nコンソールへ表の一覧を表示して改行する\n", "{{甲,1},{辛,8},{丁,4.5},{辛,8}}\n")]
        // A number written to a バイナリファイル given to an untyped parameter (「Fへ7を書き込む」, 「F：8を書き込む」) and to a バイナリデータ is written
        // (x_full.exe: #310 へ, 書き込む and the byte lost; the call linked to バイナリデータ's 書き込む and F called as one).
        [InlineData("【F】を書く手順\n  Fへ7を書き込む\n  F：8を書き込む\n終わり\n書はバイナリファイル\n書に「p.bin」を書き込み専用で開く\n書を書く\n書へ9を書き込む\n書を閉じる\n" +
            "読はバイナリファイル\n読に「p.bin」を読み取り専用で開く\n読から短整数として読み取る\nコンソールへ読の長さ&「/」&それを表示して改行する\n読を閉じる\n" +
            "Dはバイナリデータ\nDを書く\nコンソールへDの長さを表示して改行する\n", "3/2055\n2\n")]
        // A date a procedure bound when run gives (日時形式's 足したもの) taken again by 足す and 整える, as on a procedure's 【X】 (x_full.exe: #117 足す, #119 Z, #117 整える).
        [InlineData("A={「2028/3/1」を日時形式化したもの}\nY=A(1)へ2日足したもの\nZ=Yへ1日足したもの\nコンソールへZの日&「/」&(Yを「M/d」へ整えたもの)&「/」を表示して改行する\n" +
            "【X】を見る手順\n  コンソールへ(Xから3日引いたものを「M/d」で整えたもの)を表示して改行する\n終わり\nA(1)を見る\n", "4/3/3/\n2/27\n")]
        // On a テキスト and a リストボックス known only when run, 「T：「Y」を挿入する」 appends (x_full.exe: #901 SelectionStart, the position-taking 挿入する
        // taken with position 0) and 「Lからmを消す」 with a number removes the item of its text (x_full.exe: #117 消す).
        [InlineData("テキストをT1として作る\nT1の内容を「abc」とする\nT1：「X」を挿入する\nリストボックスをL1として作る\nL1の一覧を{「a」,「2」,「b」,「2.5」}とする\nT1とL1を直す\n" +
            "コンソールへT1の内容&L1の一覧を表示して改行する\n【T】と【L】を直す手順\n  T：「Y」を挿入する\n  Tへ「Z」を挿入する\n  m=2\n  Lからmを消す\n  Lから2.5を消す\n終わり\n", "abcXYZ{a,b}\n")]
        // ウィンドウ部品's 隠す/表示する/無効にする by a colon and 表示する by を on a part known only when run (x_full.exe: #127 隠す, 「Xを表示する」 printed the part).
        [InlineData("ボタンをB1として作る\nB1を触る\n【X】を触る手順\n  X：隠す\n  コンソールへXの表示&「/」を表示する\n  X：表示する\n  コンソールへXの表示&「/」を表示する\n" +
            "  Xを隠す\n  Xを表示する\n  X：無効にする\n  コンソールへXの表示&Xの有効を表示して改行する\n終わり\n", "×/○/○×\n")]
        // A fraction written as a single (3.6) given to a procedure's 【X】 is added and taken from as the number it shows (x_full.exe: 8.59999990463257/7.60000038146973).
        [InlineData("【X】を試す手順\n  コンソールへXへ5を足したもの&「/」&(Xから1を引いたもの)を表示して改行する\n終わり\n3.6を試す\n", "8.6/7.6\n")]
        // A procedure of the script named with 手順 sorts by that procedure, its fractional answer by its sign (x_full.exe: #901, the order kept).
        [InlineData("B={1,0.5,1.5}\nBを比べる手順で並べ替える\nコンソールへBを表示して改行する\n【甲】と【乙】を比べる手順\n  乙-甲を返す\n終わり\n", "{1.5,1,0.5}\n")]
        public void FullCompiledProgram_GivesWhatTheLauncherGives(string text, string printed)
        {
            string script = Compile("full", text, out _);
            Assert.StartsWith(printed, LauncherProcess.RunFile(script));
            Assert.StartsWith(printed, LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + "_full.exe"));
        }

        /// <summary>A program playing a sound reaches the winmm stand-in put beside it (was #901 winmm.dll, and a DllNotFoundException in script_full.exe).</summary>
        [Fact]
        public void CompiledProgram_PlaysThroughTheNativeStandIn()
        {
            string script = Compile("sound", "プレーヤを再生機として作る\n再生機：「チャイム.wav」を再生する\nコンソールへ再生機のファイル名を表示して改行する\n", out _);
            File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(script), "チャイム.wav"), new byte[44]);
            string log = Path.Combine(Path.GetDirectoryName(script), "winmm.log");
            foreach (string made in new[] { ".exe", "_full.exe" })
            {
                File.Delete(log);
                Assert.StartsWith("チャイム.wav\n", LauncherProcess.RunFile(script, new Dictionary<string, string> { ["LANDERO_WINMM_LOG"] = log }, program: Path.ChangeExtension(script, null) + made));
                Assert.Contains(File.ReadAllLines(log), line => line.Contains("mciSendString play landero"));
            }
        }

        /// <summary>
        /// An NFCポート card typed only at run time takes a script array and read bytes as the bytes of its byte[] 書き込む, in the で and
        /// ： forms, and a read with no テキストで gives bytes, printed and joined as the Launcher does (script_full.exe found no fitting
        /// procedure for an array, read a text, wrote it in the ： form with an InvalidCastException, and printed System.Byte[]).
        /// </summary>
        [Fact]
        public void FullCompiledProgram_WritesBytesToACardBoundAtRunTime()
        {
            string script = Compile("card", "カードは、NFCポートで受け付ける\nカードのサービスコードは、2313\nカードで3へ{1,2,251}を書き込む\n" +
                "カード：4へ{1,2,252}を書き込む\nB={1,2,253}\nカードで5へBを書き込む\n読んだは、カードから0を取得\nカード：11へ読んだを書き込む\n" +
                "コンソールへ読んだ&「/」を表示する\nコンソールへ読んだを表示して改行する\n", out _);
            string card = Path.Combine(Path.GetDirectoryName(script), "card.txt");
            foreach (string program in new[] { "Launcher.exe", Path.ChangeExtension(script, null) + "_full.exe" })
            {
                File.WriteAllText(card, "type felica\nid 0123456789ABCDEF\nservice 0909\nblock 0 48656C6C6F2046654C69436121000000\n");
                Assert.StartsWith("72,101,108,108,111,32,70,101,76,105,67,97,33,0,0,0/72,101,108,108,111,32,70,101,76,105,67,97,33,0,0,0\n",
                    LauncherProcess.RunFile(script, new Dictionary<string, string> { ["LANDERO_PCSC_CARD"] = card }, 30, program));
                string written = File.ReadAllText(card);
                Assert.Contains("block 3 0102FB00000000000000000000000000", written);
                Assert.Contains("block 4 0102FC00000000000000000000000000", written);
                Assert.Contains("block 5 0102FD00000000000000000000000000", written);
                Assert.Contains("block 11 48656C6C6F2046654C69436121000000", written);
            }
        }

        /// <summary>
        /// A card block's bytes read and written as the Launcher does: 「生からすべて読み取ったもの」 on the bytes a read gave (script_full.exe:
        /// #117 すべて読み取る, the bytes not taken as a バイナリデータ), and 「札の9へ…を書き込む」 on a card typed スマートカード (#130, nothing written);
        /// a number of those read, set and written back (a stamp count: the int[] the call gave was kept, 72 and #117); each of a list
        /// read as それ in a loop after a write (the loop's それ taken as the write's 真偽値: InvalidProgramException, nothing run).
        /// </summary>
        [Theory]
        [InlineData("生は、札から0を取得したもの\nコンソールへ生からすべて読み取ったもの&「/」を表示して改行する\n", "{72,101,108,108,111,32,70,101,76,105,67,97,33,0,0,0}/\n", "block 0 ")]
        [InlineData("読んだは、札から0を取得\n札の9へ読んだを書き込む\nコンソールへ「終」を表示して改行する\n", "終\n", "block 9 48656C6C6F2046654C69436121000000")]
        [InlineData("生は、札から0を取得したもの\n数は、生からすべて読み取ったもの\n数(1)は、数(1)＋1\n札の9へ数を書き込む\nコンソールへ数(1)を表示して改行する\n", "73\n", "block 9 49656C6C6F2046654C69436121000000")]
        [InlineData("札の1へ「済」を書き込む\n{5,6}をそれぞれ繰り返す\n  コンソールへそれを表示して改行する\n  札のそれへ「印」を書き込む\n繰り返し終わり\n", "5\n6\n", "block 6 88F30000000000000000000000000000")]
        public void FullCompiledProgram_ReadsAndWritesACardBlock(string text, string printed, string block)
        {
            string script = Compile("card", "札は、NFCポートで受け付ける\n札のサービスコードは、2313\n" + text, out _);
            string card = Path.Combine(Path.GetDirectoryName(script), "card.txt");
            foreach (string program in new[] { "Launcher.exe", Path.ChangeExtension(script, null) + "_full.exe" })
            {
                File.WriteAllText(card, "type felica\nid 0123456789ABCDEF\nservice 0909\nblock 0 48656C6C6F2046654C69436121000000\n");
                Assert.StartsWith(printed, LauncherProcess.RunFile(script, new Dictionary<string, string> { ["LANDERO_PCSC_CARD"] = card }, 30, program));
                Assert.Contains(block, File.ReadAllText(card));
            }
        }

        /// <summary>
        /// A plug-in's .NET error outside 例外監視 (a missing file opened or given to ファイルバージョン情報, a 話者's 速度 refused) is reported
        /// with the Launcher's number and text, #201 and #901, and the program goes on (script_full.exe printed the .NET type and its stack trace).
        /// </summary>
        [Fact]
        public void PluginError_IsReportedWithTheLaunchersNumber()
        {
            string script = Compile("plugin", "帳は、バイナリファイル\n帳に「無い帳簿.bin」を読み取り専用で開く\n情報は、ファイルバージョン情報(「部品/印刷.ocx」)\n" +
                "声は、話者()\n声の速度を25とする\nコンソールへ「終」を表示して改行する\n", out _);
            foreach (string made in new[] { ".exe", "_full.exe" })
            {
                string printed = LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made);
                Assert.Contains("#201 " + Path.Combine(Path.GetDirectoryName(script), "無い帳簿.bin"), printed);
                // Mono's FileVersionInfo names the file in the message only (x_full.exe: #201 and no path).
                Assert.Contains("#201 部品/印刷.ocx", printed);
                Assert.Contains("#901 Specified argument was out of the range", printed);
                Assert.DoesNotContain("Exception", printed);
                Assert.Contains("終\n", printed);
            }
        }

        /// <summary>Reading a member a text or a number lacks (文の重さ) is error #130, reported and passed in both programs (script_full.exe gave an empty value).</summary>
        [Fact]
        public void MemberATextLacks_IsReportedAndTheProgramGoesOn()
        {
            string script = Compile("lacks", "文は「abc」\nWは、文の重さ\nコンソールへ「後」&Wを表示して改行する\nコンソールへ5の重さを表示して改行する\nコンソールへ「終」を表示して改行する\n", out _);
            foreach (string made in new[] { ".exe", "_full.exe" })
            {
                string printed = LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made);
                Assert.Equal(2, printed.Split(new[] { "エラー:#130" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("後\n", printed);
                Assert.Contains("終\n", printed);
            }
        }

        /// <summary>A text that holds a number is that number with －, ×, ÷ in both programs (script.exe was #130), ＋ joins; one that holds
        /// none is #130, reported and passed (script_full.exe reported a FormatException with its stack trace); so is a date (a NullReferenceException).</summary>
        [Fact]
        public void TextInArithmetic_IsItsNumberOr130()
        {
            string script = Compile("text", "身長欄は、テキスト\n身長欄の内容を「170」とする\n" +
                "コンソールへ身長欄の内容÷100&「/」&「430.5」×2&「/」&「170」－1&「/」&「170」＋1を表示して改行する\n" +
                "コンソールへ「たくさん」÷2を表示して改行する\n日は、「2028/3/1」を日時形式化したもの\nコンソールへ日－日を表示して改行する\nコンソールへ「終」を表示して改行する\n", out _);
            foreach (string made in new[] { ".exe", "_full.exe" })
            {
                string printed = LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made);
                Assert.StartsWith("1.7/861/169/1701\n", printed);
                Assert.Contains("エラー:", printed);
                Assert.Contains("#130 たくさん", printed);
                Assert.DoesNotContain("FormatException", printed);
                Assert.DoesNotContain("NullReferenceException", printed);
                Assert.Equal(2, printed.Split(new[] { "#130" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("終\n", printed);
            }
        }

        /// <summary>A plug-in type named only inside 例外監視 is carried by both programs (script.exe went to 発生した場合 with error 0, script_full.exe was a TypeLoadException for Landero.File).</summary>
        [Fact]
        public void PluginNamedOnlyInsideTry_IsCarried()
        {
            string script = Compile("try", "例外監視\n  帯は、バイナリファイル\n  帯に「a.bin」を書き込み専用で開く\n  帯を閉じる\n  コンソールへ「済」を表示して改行する\n" +
                "発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n", out _);
            Assert.StartsWith("済\n", LauncherProcess.RunFile(script));
            foreach (string made in new[] { ".exe", "_full.exe" })
            {
                Assert.StartsWith("済\n", LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made));
            }
        }

        /// <summary>A plug-in type named only in a file the script brings in by 「…を参照する」 is carried by both programs (script.exe was #118 on each バイナリファイル call, script_full.exe a TypeLoadException for Landero.File).</summary>
        [Fact]
        public void PluginNamedOnlyInAReferredFile_IsCarried()
        {
            string referred = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N") + ".rdr");
            Directory.CreateDirectory(Path.GetDirectoryName(referred));
            File.WriteAllText(referred, "【名】へ記録する手順\n  帯は、バイナリファイル\n  帯に名を書き込み専用で開く\n  帯へ65を書き込む\n" +
                "  コンソールへ帯の長さを表示して改行する\n  帯を閉じる\n終わり\n", new UTF8Encoding(false));
            string script = Compile("referring", "「" + referred + "」を参照する\n「a.bin」へ記録する\n", out _);
            Assert.StartsWith("1\n", LauncherProcess.RunFile(script));
            foreach (string made in new[] { ".exe", "_full.exe" })
            {
                Assert.StartsWith("1\n", LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made));
            }
        }

        /// <summary>A main-code variable a referred file's procedure only counts is counted (script_full.exe: #117 増やす, with だけ a NullReferenceException, and 0;
        /// the だけ form alone the same when the plain one did not come first; a read of it printed the word itself).</summary>
        [Theory]
        [InlineData("  件数を増やす\n  件数を2だけ増やす\n", "6\n")]
        [InlineData("  件数を5だけ増やす\n", "10\n")]
        [InlineData("  コンソールへ件数を表示して改行する\n  件数を5だけ増やす\n", "0\n5\n10\n")]
        public void FullCompiledProgram_CountsTheMainCodesVariableInAReferredFile(string counting, string printed)
        {
            string referred = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N") + ".rdr");
            Directory.CreateDirectory(Path.GetDirectoryName(referred));
            File.WriteAllText(referred, "【名】で題を決める手順\n" + counting + "終わり\n", new UTF8Encoding(false));
            string script = Compile("counting", "「" + referred + "」を参照する\n件数は、0\n「売上」で題を決める\n「売上」で題を決める\nコンソールへ件数を表示して改行する\n", out _);
            Assert.StartsWith(printed, LauncherProcess.RunFile(script));
            Assert.StartsWith(printed, LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + "_full.exe"));
        }

        /// <summary>A referred file's main code runs (once) on the first call of its procedure, so the procedure finds that file's variables
        /// set (script_full.exe never ran it: a DB made and connected there was #310 on データ表として取得).</summary>
        [Fact]
        public void FullCompiledProgram_RunsAReferredFilesMainCodeBeforeItsProcedure()
        {
            string referred = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N") + ".rdr");
            Directory.CreateDirectory(Path.GetDirectoryName(referred));
            File.WriteAllText(referred, "コンソールへ「b」を表示して改行する\nXは、5\n帳は、辞書\n帳の「あ」は、7\n【番号】の品名を引く手順\n  X&「/」&帳の「あ」を返す\n終わり\n", new UTF8Encoding(false));
            string script = Compile("referred", "「" + referred + "」を参照する\nコンソールへ「a」を表示して改行する\nコンソールへ「2」の品名を引いたものを表示して改行する\n" +
                "コンソールへ「2」の品名を引いたものを表示して改行する\n", out _);
            Assert.StartsWith("a\nb\n5/7\n5/7\n", LauncherProcess.RunFile(script));
            Assert.StartsWith("a\nb\n5/7\n5/7\n", LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + "_full.exe"));
            // So does the first read or set of that file's variable from the main code (script_full.exe read it empty).
            foreach (var pair in new[] { new[] { "コンソールへXを表示して改行する\nXは、6\n", "a\nb\n5\n6/7\n" }, new[] { "Xは、6\nコンソールへXを表示して改行する\n", "a\nb\n6\n6/7\n" } })
            {
                script = Compile("referred", "「" + referred + "」を参照する\nコンソールへ「a」を表示して改行する\n" + pair[0] + "コンソールへ「2」の品名を引いたものを表示して改行する\n", out _);
                Assert.StartsWith(pair[1], LauncherProcess.RunFile(script));
                Assert.StartsWith(pair[1], LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + "_full.exe"));
            }
        }

        /// <summary>
        /// 「…を使う」 runs the main code of a file listed after the one using it (a → b → c: c's never ran in script_full.exe),
        /// once however often it is used, and a file using back one that runs (c → b) runs nothing more, as in the Launcher.
        /// </summary>
        [Fact]
        public void FileUsedByAUsedFile_RunsItsMainCodeOnce()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "b.rdr"), "「c.rdr」を参照する\nコンソールへ「b」を表示して改行する\n「c.rdr」を使う\n", new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(folder, "c.rdr"), "「b.rdr」を参照する\nコンソールへ「c」を表示して改行する\n「b.rdr」を使う\n", new UTF8Encoding(false));
            var script = Path.Combine(folder, "a.rdr");
            File.WriteAllText(script, "「b.rdr」を参照する\nコンソールへ「a」を表示して改行する\n「b.rdr」を使う\n「b.rdr」を使う\n", new UTF8Encoding(false));
            LauncherProcess.RunFile(script, program: "LanderoCompile.exe", timeoutSeconds: 180);
            // Mono's windowing may add a warning of its own on stderr.
            Assert.Equal("a\nb\nc\n", LauncherProcess.RunFile(script).Replace("Could not set X locale modifiers\n", ""));
            Assert.Equal("a\nb\nc\n", LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + "_full.exe").Replace("Could not set X locale modifiers\n", ""));
        }

        /// <summary>
        /// A window 種類 in a referred file, as the designer saves it (its はじめ calling its 初期化する), is made with its title and parts
        /// and shown by the Launcher and both programs (#117 初期化する between コンソール's, 音声認識's and its own: nothing shown).
        /// </summary>
        [Fact]
        public void WindowOfAReferredFile_ShowsWithItsParts()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "画面.rdr"), "メイン画面とは\n  ウィンドウを継承する\n  はじめ手順\n\t初期化する\n  終わり\n  初期化する手順\n" +
                "\t内容を「窓題」に変える\n\tボタン1というボタンを作る\n\tボタン1の親をメイン画面に変える\n\tそれの内容を「押す」に変える\n  終わり\n" +
                "  開いた時の手順\n    コンソールへ内容&「/」&ボタン1の内容を表示して改行する\n    自分を閉じる\n  終わり\n終わり\n", new UTF8Encoding(false));
            var script = Path.Combine(folder, "x.rdr");
            File.WriteAllText(script, "「画面.rdr」を参照する\nメイン画面を表示する\n", new UTF8Encoding(false));
            LauncherProcess.RunFile(script, program: "LanderoCompile.exe", timeoutSeconds: 180);
            foreach (string program in new[] { "Launcher.exe", Path.ChangeExtension(script, null) + ".exe", Path.ChangeExtension(script, null) + "_full.exe" })
            {
                Assert.StartsWith("窓題/押す\n", LauncherProcess.RunFile(script, program: program));
            }
        }

        [Fact]
        public void Library_IsUsedByAnotherScript()
        {
            string script = Compile("calc", Script, out _);
            var use = Path.Combine(Path.GetDirectoryName(script), "use.rdr");
            File.WriteAllText(use,
                "「calc.dll」を利用する\n" +
                "タマは猫\n" +
                "タマの名前を「タマ」とする\n" +
                "タマ:鳴く\n" +
                "タマ:2だけ鳴く\n" +
                "タマ:「魚」を食べる\n" +
                "コンソールへタマの満腹を表示して改行する\n", new UTF8Encoding(false));
            // The library runs its script's main code when it is loaded.
            Assert.StartsWith(Printed + "タマがにゃあ\nタマがにゃあ\nタマがにゃあ\nタマが魚を食べた\n1\n", LauncherProcess.RunFile(use));
        }

        /// <summary>A field of a library's 種類 that holds a number is set by a script compiled in full (was InvalidProgramException before the program's first line).</summary>
        [Fact]
        public void FullCompiledProgram_SetsAFieldOfALibrarysClass()
        {
            string library = Compile("lib", "計算機とは\n  +結果\n  【A】と【B】を足す手順\n    結果はA+B\n  終わり\n終わり\n", out _);
            var use = Path.Combine(Path.GetDirectoryName(library), "use.rdr");
            File.WriteAllText(use, "「lib.dll」を利用する\n機は計算機\n機の結果を10とする\nコンソールへ機の結果+1を表示して改行する\n", new UTF8Encoding(false));
            LauncherProcess.RunFile(use, program: "LanderoCompile.exe", timeoutSeconds: 180);
            Assert.StartsWith("11\n", LauncherProcess.RunFile(use, program: Path.ChangeExtension(use, null) + "_full.exe"));
        }

        /// <summary>A script with a syntax error makes no program; in one with a range (1～3) or a phrase the full compile does not know, only script_full.exe fails, and leaves no file.</summary>
        [Theory]
        [InlineData("syntax", "Aを1とする\n)を2とする\n", "syntax.rdr(2,1): ", "syntax.rdr")]
        [InlineData("range", "範囲は1～3\n", "range.rdr(1,4): ", "libiphlpapi.so libkernel32.so libmpr.so libole32.so libshell32.so libshlwapi.so libuser32.so libwinmm.so libwinscard.so libws2_32.so range.dll range.dll.mdb range.exe range.exe.mdb range.rdr")]
        public void ScriptWithError_IsReportedAtItsPlaceAndMakesNoProgram(string name, string text, string place, string made)
        {
            string script = Compile(name, text, out string printed);
            Assert.Contains(place, printed);
            Assert.Equal(made.Split(' '), Directory.GetFiles(Path.GetDirectoryName(script)).Select(Path.GetFileName).OrderBy(file => file, StringComparer.Ordinal));
        }

        [Fact]
        public void MissingScript_IsReportedAndMakesNoFile()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string printed = LauncherProcess.RunFile(Path.Combine(folder, "none.rdr"), program: "LanderoCompile.exe", timeoutSeconds: 180);
            Assert.StartsWith("none.rdr: the file does not exist", printed);
            Assert.Empty(Directory.GetFiles(folder));
        }
    }

    /// <summary>A window program compiled in full, run on an X server of its own and clicked (as the window tests of 018 do).</summary>
    [Collection("Desktop")]
    public class CompiledWindowTests
    {
        [Fact]
        public void FullCompiledWindow_ShowsItsControlsAnswersAClickAndEndsWithTheWindow()
        {
            string script = CompilerTests.Compile("clicked",
                "メイン画面を画面として作る\n" +
                "画面:初期化する\n" +
                "画面を表示する\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  初期化する手順\n" +
                "    内容は「窓」\n" +
                "    ボタン1というボタンを作る\n" +
                "    ボタン1の内容を「押して」とする\n" +
                "    ボタン1の位置と大きさを{10,10,120,30}とする\n" +
                "    ラベル1というラベルを作る\n" +
                "    ラベル1の内容を「前」とする\n" +
                "    ラベル1の位置と大きさを{10,50,120,30}とする\n" +
                "  終わり\n" +
                "  ボタン1がクリックされた時の手順\n" +
                "    ラベル1の内容を「後」とする\n" +
                "    コンソールへラベル1の内容を表示して改行する\n" +
                "    自分を閉じる\n" +
                "  終わり\n" +
                "終わり\n", out _);
            // script.exe, made without the window option, waits while its window is shown too.
            foreach (string made in new[] { "_full.exe", ".exe" })
            {
                using (var desktop = new WinControl.Desktop("", Path.ChangeExtension(script, null) + made))
                {
                    desktop.WaitForWindow();
                    Assert.Contains("押して 120x30", desktop.Windows());
                    Assert.Contains(desktop.Windows(), w => w.StartsWith("前 "));
                    desktop.Click("押して");

                    Assert.Equal("後", desktop.Finish().Trim());
                }
            }
        }

        /// <summary>
        /// An error outside 例外監視 (a 種類's procedure called on a number, in a procedure) is reported and the program goes on with the
        /// next statement, of the procedure: the Launcher in its box (OK pressed), the compiled programs on the console (script_full.exe ended
        /// in the unhandled-exception box, then left the procedure: 前, 後).
        /// </summary>
        [Fact]
        public void ErrorOutsideTry_IsReportedAndTheProgramGoesOn()
        {
            const string text = "コンソールへ「前」を表示して改行する\n7を棚卸しする\nコンソールへ「後」を表示して改行する\n" +
                "【物】を棚卸しする手順\n  物:在庫を数える\n  コンソールへ「済」を表示して改行する\n終わり\n商品とは\n  +在庫\n  在庫を数える手順\n    コンソールへ在庫を表示して改行する\n  終わり\n終わり\n";
            using (var desktop = new WinControl.Desktop(text))
            {
                desktop.WaitForWindow();
                desktop.Xdo("key", "Return");
                Assert.Equal("前\n済\n後", desktop.Finish().Trim());
            }
            string script = CompilerTests.Compile("error", text, out _);
            foreach (string made in new[] { ".exe", "_full.exe" })
            {
                string printed = LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + made);
                Assert.StartsWith("前\n済\n後\n", printed);
                Assert.Contains("エラー:#118 ", printed);
            }
        }

        /// <summary>
        /// A program ends when its last window closes, by a click that closes it: nothing after 「待機する」 or the close runs, in the
        /// Launcher and both programs (script_full.exe went on: 閉じた, 待機後).
        /// </summary>
        [Fact]
        public void LastWindowClosed_EndsTheProgram()
        {
            const string text = "ウィンドウを窓として作る\nボタンをボタン1として作る\n窓へボタン1を貼る\nボタン1の内容を「押して」とする\n窓を表示する\n" +
                "コンソールへ「前」を表示して改行する\n待機する\nコンソールへ「待機後」を表示して改行する\n" +
                "ボタン1がクリックされた時の手順\n  窓を閉じる\n  コンソールへ「閉じた」を表示して改行する\n終わり\n";
            string script = CompilerTests.Compile("lastwindow", text, out _);
            foreach (string program in new[] { "Launcher.exe", Path.ChangeExtension(script, null) + "_full.exe", Path.ChangeExtension(script, null) + ".exe" })
            {
                using (var desktop = new WinControl.Desktop(text, program))
                {
                    desktop.WaitForWindow();
                    desktop.Click("押して");
                    Assert.Equal("前", desktop.Finish().Trim());
                }
            }
        }

        /// <summary>
        /// A canvas text beside a turtle that moves before the window is shown: the canvas painted then at its scale not yet set (0), the text's
        /// font of size 0 was an ArgumentException and the program stopped in Mono's error box, in the Launcher and both programs.
        /// </summary>
        [Fact]
        public void CanvasTextBesideATurtle_IsPaintedAndTheScriptGoesOn()
        {
            const string text = "ウィンドウを窓として作る\nキャンバスを絵として作る\n窓へ絵を貼る\n題は、絵へ「わたしの家」という文字を書いたもの\n" +
                "カメをカメ1として作る\nカメ1を絵へ表示する\nカメ1を40だけ進める\n窓を表示する\nコンソールへ題の内容を表示して改行する\n窓を閉じる\n";
            string script = CompilerTests.Compile("canvastext", text, out _);
            foreach (string program in new[] { "Launcher.exe", Path.ChangeExtension(script, null) + "_full.exe", Path.ChangeExtension(script, null) + ".exe" })
            {
                using (var desktop = new WinControl.Desktop(text, program))
                {
                    Assert.Equal("わたしの家", desktop.Finish().Trim());
                }
            }
        }

        /// <summary>
        /// A window shown after the only shown one closed, by the same procedure (a login window, then the main window made before it):
        /// the rest of the procedure runs, and the program ends when the main window closes, in the Launcher and both programs (script_full.exe
        /// ended at 「入口を閉じる」: 前; with the close mended alone, its 待機する ended too: 待機後; the Launcher and script.exe never ended,
        /// 「本窓を表示する」 handling the messages itself lost the one ending the wait's loop).
        /// </summary>
        [Fact]
        public void WindowShownAfterAClose_KeepsTheProgramRunning()
        {
            const string text = "ウィンドウを入口として作る\nボタンをボタン1として作る\n入口へボタン1を貼る\nボタン1の内容を「入る」とする\n" +
                "ウィンドウを本窓として作る\nボタンをボタン2として作る\n本窓へボタン2を貼る\nボタン2の内容を「終わる」とする\n入口を表示する\n" +
                "コンソールへ「前」を表示して改行する\n待機する\nコンソールへ「待機後」を表示して改行する\n" +
                "ボタン1がクリックされた時の手順\n  入口を閉じる\n  本窓を表示する\n  コンソールへ「本窓を出した」を表示して改行する\n終わり\n" +
                "ボタン2がクリックされた時の手順\n  本窓を閉じる\n終わり\n";
            string script = CompilerTests.Compile("login", text, out _);
            foreach (string program in new[] { "Launcher.exe", Path.ChangeExtension(script, null) + "_full.exe", Path.ChangeExtension(script, null) + ".exe" })
            {
                using (var desktop = new WinControl.Desktop(text, program))
                {
                    desktop.WaitForWindow();
                    desktop.Click("入る");
                    desktop.WaitForOutput("本窓を出した");
                    desktop.Click("終わる");
                    Assert.Equal("前\n本窓を出した", desktop.Finish().Trim());
                }
            }
        }

        /// <summary>
        /// A key-down procedure reads the key pressed (「この時のキー」), named as KeyTable names it, in the Launcher and both programs
        /// (the event's information had no キー: #130, the key empty); 「キーが入力された」 still gives its character.
        /// </summary>
        [Fact]
        public void KeyDown_TellsTheKeyPressed()
        {
            const string text = "ウィンドウを窓として作る\n窓を表示する\n待機する\n" +
                "窓がキーが入力された時の手順\n  コンソールへこの時の入力文字を表示して改行する\n終わり\n" +
                "窓がキーが押された時の手順\n  コンソールへこの時のキーを表示して改行する\n  もし、この時のキーが「←」ならば、窓を閉じる\n終わり\n";
            string script = CompilerTests.Compile("keydown", text, out _);
            foreach (string program in new[] { "Launcher.exe", Path.ChangeExtension(script, null) + "_full.exe", Path.ChangeExtension(script, null) + ".exe" })
            {
                using (var desktop = new WinControl.Desktop(text, program))
                {
                    desktop.WaitForWindow();
                    // The click puts the pointer, and so the keys, on the window (Xvfb has no window manager).
                    desktop.Click("ウィンドウ", 20, 20);
                    desktop.Xdo("key", "a");
                    desktop.Xdo("key", "Left");
                    Assert.Equal("A\na\n←", desktop.Finish().Trim());
                }
            }
        }

        /// <summary>
        /// A menu item made by name under a menu item made by name (「編集へ写すという項目を追加する」): its members are set and read and
        /// its click runs its procedure, in the Launcher and both programs (script_full.exe: ArgumentException: Set Method not found for
        /// '内容', and the click ran nothing, the item was made into no variable).
        /// </summary>
        [Fact]
        public void MenuItemUnderAnItemMadeByName_IsReadAndAnswersAClick()
        {
            const string text = "ウィンドウを窓として作る\nメニューを帯として作る\n窓へ帯を貼る\n帯へ編集という項目を追加する\n編集へ写すという項目を追加する\n" +
                "写すの内容を「写す(&C)」とする\nコンソールへ写すの名前&「,」&写すの内容を表示して改行する\n窓を表示する\n" +
                "写すがクリックされた時の手順\n  コンソールへ「写した」を表示して改行する\n  窓を閉じる\n終わり\n";
            string script = CompilerTests.Compile("submenu", text, out _);
            foreach (string program in new[] { "Launcher.exe", Path.ChangeExtension(script, null) + "_full.exe", Path.ChangeExtension(script, null) + ".exe" })
            {
                using (var desktop = new WinControl.Desktop(text, program))
                {
                    desktop.WaitForWindow();
                    desktop.Click("ウィンドウ", 16, 10);
                    desktop.Click("ウィンドウ", 26, 34);
                    desktop.WaitForOutput("写した");
                    Assert.Equal("写す,写す(&C)\n写した", desktop.Output.Trim());
                }
            }
        }
    }
}
