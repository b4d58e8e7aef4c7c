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
            Assert.Equal(string.Join("\n", expected), string.Join("\n", output, 0, expected.Length));
        }

        [Fact]
        public void EveryPlugInBesideTheEngineLoadsWithoutAWord()
        {
            string output = LauncherProcess.Run("コンソールへ「こんにちは」を表示する\n");
            Assert.StartsWith("こんにちは", output);
            Assert.DoesNotContain("Exception", output);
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
                "無しは、「」を「,」で区切ったもの",
                "コンソールへ無しの個数を表示して改行する"),
                "11", "HELLO WORLD", "Hello Landero", "5", "0", "かたかな", "始まる", "3", "0");
        }

        /// <summary>
        /// 文字列関連操作's 繰り返し (named in its continuative form) goes on as 繰り返す: 「…繰り返したもの」 is its value,
        /// not the loop's word, and 「N回繰り返す」 stays the loop.
        /// </summary>
        [Fact]
        public void RepeatingATextInItsPastFormIsAValue()
        {
            Lines(Run(
                "Xは、「ab」を3回繰り返したもの",
                "コンソールへXを表示して改行する",
                "2回繰り返す",
                "  コンソールへ「x」を表示して改行する",
                "繰り返し終わり"),
                "ababab", "x", "x");
        }

        /// <summary>
        /// 「繰り返して」 is also the word before 効果音's 再生 (繰り返して再生); before 、 it is 繰り返し in て.
        /// </summary>
        [Fact]
        public void RepeatingATextInてBeforeACommaIsAClause()
        {
            Lines(Run("「ab」を3回繰り返して、コンソールへそれを表示して改行する"), "ababab");
        }

        /// <summary>
        /// 文字列's procedures that take a position after the text (「Sの2文字から」, [自分序数詞("文字", …)]); where the
        /// position may be left out ([省略(-1)]) the text takes its particle (「Sから」: from the end, 「Sへ」: at the end).
        /// </summary>
        [Theory]
        [InlineData("Xは、Sの2文字から3文字取り出したもの", "bca")]
        [InlineData("Xは、Sの2文字から2文字消したもの", "aabc")]
        [InlineData("Xは、Sの5文字から3文字消したもの", "abca")]
        [InlineData("Xは、Sの3文字へ「Z」を挿入したもの", "abZcabc")]
        [InlineData("Xは、Sから「bc」を後ろから探したもの", "5")]
        [InlineData("Xは、Sへ「Z」を挿入したもの", "abcabcZ")]
        [InlineData("Xは、S：「bc」を後ろから探したもの", "5")]
        [InlineData("Xは、Sの4文字から「a」を探したもの", "4")]
        [InlineData("Xは、S：2文字から「a」を探したもの", "4")]
        [InlineData("Xは、Sの3文字から「a」を前方向へ探したもの", "1")]
        // 一括検索 starts at the 1-based position and gives 1-based positions (was {3}).
        [InlineData("Xは、Sの1文字からSを「a」で一括検索したもの", "{1,4}")]
        public void ATextProcedureFromAPosition(string line, string expected)
        {
            Lines(Run("Sは、「abcabc」", line, "コンソールへXを表示して改行する"), expected);
        }

        [Fact]
        public void ReplacingAnEmptyTextIsAnError()
        {
            Lines(Run(
                "例外監視",
                "  Xは、「Hello」から「」を「a」へ置換したもの",
                "  コンソールへ「届かない」を表示して改行する",
                "発生した場合",
                "  コンソールへ「空の置換」を表示して改行する",
                "監視終わり"),
                "空の置換");
        }

        [Fact]
        public void NumbersBooleansAndBasicMath()
        {
            Lines(Run(
                "Xは、円周率",
                "コンソールへXを表示して改行する",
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
                "Xは、3が5より大きい",
                "コンソールへXを表示して改行する",
                "Xは、5が3より大きい",
                "コンソールへXを表示して改行する",
                "Xは、30のサイン",
                "コンソールへXを表示して改行する",
                "Xは、100を7で割った余り",
                "コンソールへXを表示して改行する",
                "Xは、30度のサイン",
                "コンソールへXを表示して改行する",
                // The remainder took whole numbers only: 7.5 became 8, and the remainder was 0.
                "Xは、7.5を2で割った余り",
                "コンソールへXを表示して改行する",
                // Counted in double, a whole number past 2^53 lost its last digit: 0.
                "Xは、9007199254740993を2で割った余り",
                "コンソールへXを表示して改行する",
                // 四捨五入 took a negative number down by Floor: -2.4 became -3, -1234 to the hundreds -1300.
                "Xは、-2.4を四捨五入したもの",
                "コンソールへXを表示して改行する",
                "Xは、-1234を2で四捨五入したもの",
                "コンソールへXを表示して改行する"),
                Math.PI.ToString(), "11", "3.5", "1", "10000000001", "0.75", "123", Math.PI.ToString(), "×", "○", "0.5", "2", "0.5", "1.5", "1", "-2", "-1200");
        }

        /// <summary>A fraction cut or rounded at a decimal place is the number written there (scaled in double: 0.28 and 1).</summary>
        [Fact]
        public void CutsAndRoundsAFractionAtADecimalPlace()
        {
            Lines(Run("コンソールへ(0.29を2桁切り捨てたもの)&「/」&(1.005を-2で四捨五入したもの)を表示して改行する"), "0.29/1.01");
        }

        [Fact]
        public void AVariableIncreasedOrDecreasedByAWholeStepKeepsItsKind()
        {
            Lines(Run(
                "数は、1",
                "数を3だけ増やす",
                "コンソールへ数を表示して改行する",
                "数から1を引く",
                "コンソールへ数を表示して改行する",
                "数は、1.5",
                "数を増やす",
                "コンソールへ数を表示して改行する"),
                "4", "3", "2.5");
        }

        [Fact]
        public void AProcedureInItsNegativeFormGivesTheOppositeTruth()
        {
            // The negative form (数字である → 数字でない, 若い → 若くない) ran the procedure and kept its truth.
            Lines(Run(
                "Xは、「ab」が数字でない",
                "コンソールへXを表示して改行する",
                "もし「12」が数字でないなら、コンソールへ「数字でない」を表示して改行する",
                "Xは、「b」が「a」より若くない",
                "コンソールへXを表示して改行する"),
                "○", "○");
        }

        [Fact]
        public void AKeyOfADictionaryInNegativeForm()
        {
            // 辞書's 存在するか says 存在しない as 配列形's 存在する does; the word was the other verb's alone (#117).
            Lines(Run(
                "Dは辞書",
                "Dへ「a」として「v」を設定する",
                "Xは、Dへ「a」が存在しない",
                "コンソールへXを表示して改行する",
                "もしDへ「b」が存在しないなら、コンソールへ「無」を表示して改行する"),
                "×", "無");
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
                "例外監視",
                "  コンソールへA(0)を表示して改行する",
                "発生した場合",
                "  コンソールへ「0番目」を表示して改行する",
                "監視終わり",
                "点数は、｛72,95,58｝",
                "コンソールへ点数の合計を表示して改行する",
                "コンソールへ点数の最大値を表示して改行する",
                "点数を小さい順に並べ替える",
                "コンソールへ点数(1)を表示して改行する"),
                "3", "1", "3", "", "0番目", "225", "95", "58");
        }

        /// <summary>An array's procedures in the forms their attributes declare; the variable named second is printed.</summary>
        [Theory]
        [InlineData("Xは、Aの3番から3をひとつ探したもの", "X", "3")]
        [InlineData("Xは、Aの1番から3をひとつ探したもの", "X", "1")]
        // A number among texts: a text is not equal to it (was #901 Specified cast is not valid).
        [InlineData("Xは、{「a」,「b」,7,「c」}から7をひとつ探したもの", "X", "3")]
        [InlineData("Aの2番へ{8,9}を一括挿入する", "A", "{3,8,9,1,3,2,5}")]
        [InlineData("Xは、Aの2番へ{8,9}を一括挿入したもの", "X&A", "{3,8,9,1,3,2,5}{3,1,3,2,5}")]
        // 集約 gives the block's value for each element (was always {}).
        [InlineData("Xは、Aのすべての値について『値+1』を集約したもの", "X", "{4,2,4,3,6}")]
        // A 『』 block sees each element under the name given (was #130 and {無,無,無,無,無}).
        [InlineData("Xは、Aのすべての値について『値×2』を処理したもの", "X", "{6,2,6,4,10}")]
        // A procedure of the script named with 手順 compares the elements (was #901 and the order kept).
        [InlineData("Aを比べる手順で並べ替える\n【甲】と【乙】を比べる手順\n  甲-乙を返す\n終わり", "A", "{1,2,3,3,5}")]
        // A fraction it answers orders them too (was cut to 0, as if equal: {3,1,3,2,5} kept).
        [InlineData("Aを比べる手順で並べ替える\n【甲】と【乙】を比べる手順\n  (甲-乙)÷10を返す\n終わり", "A", "{1,2,3,3,5}")]
        // A start past the end cuts out nothing (was an overflow on a negative length).
        [InlineData("Xは、Aの7番から切り出したもの", "X", "{}")]
        public void AnArrayProcedureInItsDeclaredForm(string line, string printed, string expected)
        {
            Lines(Run(
                "Aは、{3,1,3,2,5}",
                line,
                "コンソールへ" + printed + "を表示して改行する"),
                expected);
        }

        [Fact]
        public void IterationOverAnArrayByItsCount()
        {
            Lines(Run(
                "Aは、{3,1,2}",
                "数は、0",
                "iへ1からAの個数まで繰り返す",
                "  Xは、A(i)",
                "  数を数+Xとする",
                "繰り返し終わり",
                "コンソールへ数を表示して改行する"),
                "6");
        }

        [Fact]
        public void DictionariesFindTheirEntriesByKeyText()
        {
            Lines(Run(
                "Dは、{a=1,b=2}",
                "コンソールへDの個数を表示して改行する",
                "Xは、Dから「b」を取得したもの",
                "コンソールへXを表示して改行する",
                "例外監視",
                "  Xは、Dから「z」を取得したもの",
                "発生した場合",
                "  コンソールへ「見出しなし」を表示して改行する",
                "監視終わり",
                "D(「c」)を3とする",
                "コンソールへD(「c」)&Dの個数を表示して改行する"),
                "2", "2", "見出しなし", "33");
        }

        [Fact]
        public void StacksQueuesPriorityQueuesSetsAndDictionaries()
        {
            Lines(Run(
                "Sはスタック",
                "Sへ5を入れる",
                "Sへ7を入れる",
                "コンソールへSの要素数を表示して改行する",
                "Xは、Sから取り出したもの",
                "コンソールへXを表示して改行する",
                "Qはキュー",
                "Qへ5を入れる",
                "Qへ7を入れる",
                "Xは、Qから取り出したもの",
                "コンソールへXを表示して改行する",
                "Pは優先度キュー",
                "Pへ1で「一」を入れる",
                "Pへ3で「三」を入れる",
                "Pへ2で「二」を入れる",
                "Xは、Pから取り出したもの",
                "コンソールへXを表示して改行する",
                "Eは要素集合",
                "Eへ1を追加する",
                "Eへ1を追加する",
                "Eへ「1」を追加する",
                "コンソールへEの個数を表示して改行する",
                "もしEへ1を含むなら、コンソールへ「含む」を表示して改行する",
                "Dは辞書",
                "Dへ「k」として「v」を設定する",
                "Dへ1として「一」を設定する",
                "Xは、Dから「k」を取得したもの",
                "コンソールへXを表示して改行する",
                "Xは、Dから1を取得したもの",
                "コンソールへXを表示して改行する"),
                "2", "7", "5", "三", "2", "含む", "v", "一");
        }

        [Fact]
        public void DatesEnumValuesAndRanges()
        {
            Lines(Run(
                "Nは、今",
                "コンソールへNの年を表示して改行する",
                "Dは、「2024/02/28 10:20:30」を日時形式化したもの",
                "コンソールへDの年を表示して改行する",
                "Wは、Dの曜日",
                "もしWが「Wednesday」ならコンソールへWを表示して改行する",
                "Eは、Dの翌日",
                "コンソールへEの日を表示して改行する",
                "コンソールへEの分を表示して改行する",
                "Xは、日付時刻関連操作の今年",
                "コンソールへXを表示して改行する",
                "コンソールへDの年を表示して改行する",
                "Xは、今日の年",
                "コンソールへXを表示して改行する",
                "Rは、1～5",
                "コンソールへRの開始値を表示して改行する",
                "コンソールへRの終了値を表示して改行する",
                "Dは、「2025/03/31 17:45:10」を日時形式化したもの",
                "Sは、「2025/01/01」を日時形式化したもの",
                "Xは、Dから2時間前",
                "コンソールへXの時を表示して改行する",
                "Xは、Dから10日後",
                "コンソールへXの日を表示して改行する",
                "Xは、Dから5分後",
                "コンソールへXの分を表示して改行する",
                "Xは、DとSの日付差",
                "コンソールへXを表示して改行する"),
                DateTime.Now.Year.ToString(), "2024", "Wednesday", "29", "20", DateTime.Now.Year.ToString(), "2024", DateTime.Now.Year.ToString(), "1", "5", "15", "10", "50", "-89.17:45:10");
        }

        [Fact]
        public void BinaryDataDurationsAndBase64()
        {
            Lines(Run(
                "Bはバイナリデータ",
                "Bへ65を書き込む",
                "Bへ66を書き込む",
                "コンソールへBの長さを表示して改行する",
                "Bを0へ移動する",
                "Xは、Bから読み取ったもの",
                "コンソールへXを表示して改行する",
                "Xは、Bから読み取ったもの",
                "コンソールへXを表示して改行する",
                "Xは、BASE64形式へ「hello」を変換したもの",
                "コンソールへXを表示して改行する",
                "Tは日時期間形式",
                "Tの内容を「01:30:00」とする",
                "コンソールへTの合計分数を表示して改行する",
                "例外監視",
                "  Xは、Bから読み取ったもの",
                "発生した場合",
                "  コンソールへ「終わりの先」を表示して改行する",
                "監視終わり"),
                "2", "65", "66", "aGVsbG8=", "90", "終わりの先");
        }

        /// <summary>Binary data made from a byte array grows when written past its end, and a character outside the basic plane
        /// is written whole (were a NotSupportedException and an ArgumentException).</summary>
        [Fact]
        public void BinaryDataFromBytesGrowsAndTakesAnEmoji()
        {
            Lines(Run(
                "Bは、BASE64形式から「QUI=」をバイナリ配列へ変換したもの",
                "Bを2へ移動する",
                "Bへ67を書き込む",
                "コンソールへBの長さを表示して改行する",
                "Cはバイナリデータ",
                "Cへ「a😀b」を文字列として書き込む",
                "コンソールへCの長さを表示して改行する"),
                "3", "6");
        }

        /// <summary>An 画像's bytes in a format are as many as the file in that format, and a プロデルアイコン's as its file's (were the
        /// stream's whole buffer: 256 for a 152-byte PNG and for a 70-byte icon).</summary>
        [Fact]
        public void AnImagesBytesAreThoseOfItsFile()
        {
            string picture = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new System.Drawing.Bitmap(4, 3)) bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            string icon = System.IO.Path.ChangeExtension(picture, ".ico");
            System.IO.File.WriteAllBytes(icon, Convert.FromBase64String(
                "AAABAAEAAQEAAAEAIAAwAAAAFgAAACgAAAABAAAAAgAAAAEAIAAAAAAACAAAAAAAAAAAAAAAAAAAAAAAAAAAAP//AAAAAA=="));
            Lines(Run(
                "絵は、画像(「" + picture + "」)",
                "列は、絵を「png」としてバイナリ配列で取得したもの",
                "コンソールへ列の長さを表示して改行する",
                "印は、プロデルアイコン(「" + icon + "」)",
                "コンソールへ(印をバイナリ配列で取得したもの)の長さを表示して改行する"),
                new System.IO.FileInfo(picture).Length.ToString(), "70");
        }

        /// <summary>An 画像 not read through 内容 shows as MIME: and its BMP bytes in base64 (were the stream's whole buffer, zeros after them).</summary>
        [Fact]
        public void AnImagesTextIsItsBitmapInBase64()
        {
            string picture = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            string bmp;
            using (var bitmap = new System.Drawing.Bitmap(4, 3))
            using (var stream = new System.IO.MemoryStream())
            {
                bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                bmp = Convert.ToBase64String(stream.ToArray());
            }
            Lines(Run("絵は、画像(「" + picture + "」)", "コンソールへ絵の内容を表示して改行する"), "MIME:" + bmp);
        }

        [Fact]
        public void AFileMadeFromItsPathIsThatPathAsText()
        {
            string path = System.IO.Path.Combine(LauncherProcess.Root, "README.md");
            Lines(Run(
                "Fは、ファイル情報(「" + path + "」)",
                "コンソールへFの内容を表示して改行する",
                "コンソールへ「選んだ:」&Fを表示して改行する"),
                path, "選んだ:" + path);
        }

        [Fact]
        public void AFolderMadeByTheScriptShowsAsItsPath()
        {
            // Was Landero.CoreLibrary.フォルダ情報: shown alone it was its class name.
            Assert.EndsWith("/作業", Run("Fは、「作業」というフォルダを「」へ作成したもの", "コンソールへFを表示して改行する")[0]);
        }

        /// <summary>A ファイル情報 is its path for a plug-in's text parameter (was #118, and once matched a null path).</summary>
        [Fact]
        public void AFileMadeFromItsPathIsThatPathForATextParameter()
        {
            string path = System.IO.Path.Combine(LauncherProcess.Root, "README.md");
            Lines(Run(
                "Fは、ファイル情報(「" + path + "」)",
                "読はバイナリファイル",
                "読にFを読み取り専用で開く",
                "コンソールへ読の長さを表示して改行する",
                "読を閉じる"),
                new System.IO.FileInfo(path).Length.ToString());
        }

        [Fact]
        public void AnEventProcedureNamedAfterAVariableRunsWhenItsObjectRaisesTheEvent()
        {
            string output = LauncherProcess.Run(string.Join("\n",
                "選択リストをリスト1として作る",
                "リスト1へ「一」を追加する",
                "リスト1へ「二」を追加する",
                "リスト1から「二」を選ぶ",
                "コンソールへ「終」を表示して改行する",
                "",
                "リスト1が変更された時の手順",
                "  コンソールへ「変更」を表示して改行する",
                "終わり") + "\n");
            Assert.Contains("変更", output);
            Assert.True(output.IndexOf("変更") < output.IndexOf("終"), output);
        }

        [Fact]
        public void AScriptWithAWindowRunsUntilTheWindowCloses()
        {
            const string shown = "ウィンドウを窓として作る\n窓を表示する\nコンソールへ「表示」を表示して改行する\n";
            Assert.Contains("表示", LauncherProcess.Run(shown + "窓を閉じる\n", timeoutSeconds: 30));
            Assert.Throws<TimeoutException>(() => LauncherProcess.Run(shown, timeoutSeconds: 5));
        }

        [Fact]
        public void AColourFontCursorOrPaddingBecomesTheValueOfAPropertyFromTextOrAnArray()
        {
            Lines(Run(
                "ボタンをボタン1として作る",
                "ボタン1の背景色を「赤」とする",
                "コンソールへボタン1の背景色を表示して改行する",
                "ボタン1の背景色は{10,200,30}",
                "コンソールへボタン1の背景色を表示して改行する",
                "ボタン1のフォントは「DejaVu Sans,14,太字」",
                "Fは、ボタン1のフォント",
                "コンソールへFのサイズを表示して改行する",
                "ボタン1の色を「青」とする",
                "コンソールへボタン1の文字色を表示して改行する",
                "ボタン1のマウスカーソルを「手」とする",
                "コンソールへボタン1のマウスカーソルを表示して改行する",
                "ボタン1のPaddingを「5」とする",
                "コンソールへボタン1のPaddingを表示して改行する",
                "ボタン1のPaddingは{1,2,3,4}",
                "コンソールへボタン1のPaddingを表示して改行する"),
                "赤", "#0AC81E", "14", "青", "手", "【5、5、5、5】", "【1、2、3、4】");
        }

        [Fact]
        public void CsvTablesReadOneRowPerLine()
        {
            Lines(Run(
                "Tは表配列",
                "Tの内容を「a,b",
                "c,d」とする",
                "Uは、T(2)",
                "コンソールへU(1)を表示して改行する",
                "Vは、T(1)",
                "コンソールへV(2)を表示して改行する",
                "コンソールへTの個数を表示して改行する",
                "Xは、TをTSVへ変換したもの",
                "コンソールへXを表示して改行する",
                "Tの内容を「a,b",
                "c,d",
                "e,f」とする",
                "Xは、T：2列目から取り出したもの",
                "コンソールへX(1)を表示して改行する",
                "Xは、T：「d」を2列目から探したもの",
                "コンソールへX(1)を表示して改行する"),
                "c", "b", "2", "a\tb", "c\td", "d", "1");
        }

        [Fact]
        public void ATableCellIsReadAndSetByItsRowAndColumn()
        {
            Lines(Run(
                "Tは表配列",
                "Tの内容を「a,b",
                "c,d」とする",
                "コンソールへT(2,1)を表示して改行する",
                "T(2,1)を「z」とする",
                "コンソールへT(2)を表示して改行する"),
                "c", "{z,d}");
        }

        [Fact]
        public void ATableEqualsItself()
        {
            // The other side is taken as a table, not as a 配列 (was always ×).
            Lines(Run(
                "Tは表配列",
                "Tの内容を「a,b",
                "c,d」とする",
                "コンソールへ(T=T)を表示して改行する",
                "コンソールへ(T≠T)を表示して改行する"),
                "○", "×");
        }

        [Fact]
        public void ADictionaryEntryIsGotWith得たもの()
        {
            // 得る (read える) is a 一段 verb: its past is 得た, not 得った (was #127).
            Lines(Run(
                "辞は、「a=1",
                "b=2」を辞書化したもの",
                "Xは、辞から「b」を得たもの",
                "コンソールへXを表示して改行する"),
                "2");
        }

        [Fact]
        public void InsertingInto挿入したものLeavesTheArray()
        {
            // The copy shared the array's list, so A became {5,7,3,8} too.
            Lines(Run(
                "A={5,3,8}",
                "B=Aの2番へ7を挿入したもの",
                "コンソールへB&Aを表示して改行する"),
                "{5,7,3,8}{5,3,8}");
        }

        [Fact]
        public void AFormalComplementKeepsTheOuterVerbsComplement()
        {
            // FTP's ディレクトリが存在 takes という with へ, so 「フォルダが存在」 took コンソールへ (#118).
            Lines(Run("コンソールへ「無い甲」というフォルダが存在したものを表示して改行する"), "×");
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

        /// <summary>A nested array with a plain value beside a row becomes a managed two-dimensional array; the value lies at
        /// the first place of its row (the outermost array walks the last dimension).</summary>
        [Fact]
        public void ANestedArrayWithAPlainValueBecomesATwoDimensionalArray()
        {
            var nested = new Landero.CoreLibrary.配列(new object[] { new Landero.CoreLibrary.配列(1, 2), 3 });
            object result;
            Assert.True(nested.ToManagedValue(typeof(int[,]), out result));
            int[,] table = (int[,])result;
            Assert.Equal(new[] { 1, 2, 3, 0 }, new[] { table[0, 0], table[1, 0], table[0, 1], table[1, 1] });
        }
    }
}
