/*
 * Drives Excel, Word and PowerPoint from scripts run by the Launcher and reads back what the
 * script prints. Most scripts start the application and then open or add a book or document. They
 * select a range, take the selected cell, set or read its properties, and print one value per
 * line. Each test compares the first few non-empty output lines with the expected values. Every
 * test works in a temp folder of its own, and every run has a 30-second timeout.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Landero.Tests.Office
{
    /// <summary>
    /// エクセル and ワード of Landero.Office, run from scripts by the Launcher over the Office stand-in
    /// (stubs/Office), which keeps books and documents in memory.
    /// </summary>
    public class OfficeTests
    {
        /// <summary>
        /// A new GUID folder per test instance keeps file names such as 本.xlsx from colliding
        /// between tests.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public OfficeTests()
        {
            Directory.CreateDirectory(folder);
        }

        string Run(string script)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            // Office scripts get 30 seconds, passed by name so the other RunFile parameters keep
            // their defaults.
            return LauncherProcess.RunFile(path, timeoutSeconds: 30);
        }

        [Fact]
        public void Excel_CellsAreWrittenReadBackAndTheBookSaved()
        {
            string saved = Path.Combine(folder, "保存.xlsx");

            // Cells are reached by setting the sheet's selected range and then taking the selected
            // cell. So A1 is selected again before it is read back. After the save, the book's
            // file name must be the new path.
            string output = Run("エクセルを起動する\n本は、エクセルで「" + Path.Combine(folder, "本.xlsx") + "」を開く\n表は、エクセルの選択シート\n" +
                "表の選択範囲は、「A1」\n升は、エクセルの選択セル\n升の内容は、「りんご」\n" +
                "表の選択範囲は、「B2」\n升は、エクセルの選択セル\n升の内容は、「0123」\n" +
                "表の選択範囲は、「A1」\nコンソールへエクセルの選択セルの内容を表示して改行する\n" +
                "表の選択範囲は、「B2」\nコンソールへエクセルの選択セルの内容を表示して改行する\n" +
                "本を「" + saved + "」へ保存する\nコンソールへ本のファイル名を表示して改行する\n");

            // Empty entries are removed, so the asserted lines are counted from the first printed
            // one.
            string[] lines = output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("りんご", lines[0]);
            // Excel reads "0123" as the number 123.
            Assert.Equal("123", lines[1]);
            Assert.Equal(saved, lines[2]);
        }

        [Fact]
        public void Excel_SelectedRangeIsReadBackAsItsAddress()
        {
            string output = Run("エクセルを起動する\n本は、エクセルで「" + Path.Combine(folder, "選択.xlsx") + "」を開く\n表は、エクセルの選択シート\n" +
                "表の選択範囲は、「B2」\nコンソールへ表の選択範囲を表示して改行する\n");

            // The range set as "B2" reads back in absolute form with dollar signs.
            Assert.Equal("$B$2", output.Split('\n')[0]);
        }

        [Fact]
        public void Excel_FormatsOfACellAreSetAndShown()
        {
            // The border style is set twice, dashed and then double, and the later value must be
            // the one read back.
            string output = Run("エクセルを起動する\n本は、エクセルで「" + Path.Combine(folder, "書式.xlsx") + "」を開く\n表は、エクセルの選択シート\n" +
                "表の選択範囲は、「A1」\n升は、エクセルの選択セル\n升の内容は、「1234.5」\n升の表示形式は、「#,##0.00」\n升の太字は、真\n" +
                "コンソールへ升の内容を表示して改行する\nコンソールへ升の太字を表示して改行する\n" +
                "升の罫線の形は、四角\n升の罫線のスタイルは、破線\n升の罫線のスタイルは、二重線\n升の罫線の太さは、太い\n" +
                "コンソールへ升の罫線のスタイルを表示して改行する\nコンソールへ升の罫線の太さを表示して改行する\n");

            string[] lines = output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // 内容 is the text shown, so it follows the number format.
            Assert.Equal("1,234.50", lines[0]);
            // The true bold value is printed as ○.
            Assert.Equal("○", lines[1]);
            // The style and weight go to the drawn edges, dashed ones too.
            Assert.Equal(new[] { "二重線", "太い" }, lines.Skip(2).Take(2));
        }

        [Fact]
        public void Excel_ARangeIsSortedByItsKeyCell()
        {
            string script = "エクセルを起動する\n本は、エクセルで「" + Path.Combine(folder, "並.xlsx") + "」を開く\n表は、エクセルの選択シート\n";
            foreach (var cell in new[] { "A1=3", "A2=1", "A3=2" })
            {
                // Each "A1=3" pair is split by position: Substring(0, 2) gives "A1" and
                // Substring(3) gives "3". This only works for two-character addresses.
                script += "表の選択範囲は、「" + cell.Substring(0, 2) + "」\n升は、エクセルの選択セル\n升の内容は、「" + cell.Substring(3) + "」\n";
            }
            // The key is the A1 cell, and the range is the sheet's used range, A1 to A3 here. The
            // values 3, 1, 2 must come out in ascending order.
            script += "表の選択範囲は、「A1」\n鍵は、エクセルの選択セル\n範囲は、表の使用範囲\n範囲を鍵で並び替える\n";
            foreach (var cell in new[] { "A1", "A2", "A3" })
            {
                script += "表の選択範囲は、「" + cell + "」\nコンソールへエクセルの選択セルの内容を表示して改行する\n";
            }

            string output = Run(script);

            Assert.Equal(new[] { "1", "2", "3" }, output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Take(3));
        }

        [Fact]
        public void Excel_AValueIsFoundAndTheNextOneAfterIt()
        {
            string script = "エクセルを起動する\n本は、エクセルで「" + Path.Combine(folder, "探.xlsx") + "」を開く\n表は、エクセルの選択シート\n";
            foreach (var cell in new[] { "A1=りんご", "A2=みかん", "A3=みかん" })
            {
                // The same split as above: "A2=みかん" gives the address "A2" and the value "みかん".
                script += "表の選択範囲は、「" + cell.Substring(0, 2) + "」\n升は、エクセルの選択セル\n升の内容は、「" + cell.Substring(3) + "」\n";
            }
            // The first search finds A2. Searching again from the found cell must move on to A3
            // rather than return A2 again.
            script += "範囲は、表の使用範囲\n見つけたは、範囲から「みかん」を検索\nコンソールへ見つけたの内容を表示して改行する\n" +
                "コンソールへ見つけたの縦を表示して改行する\n次は、範囲で見つけたから次を検索\nコンソールへ次の縦を表示して改行する\n";

            string output = Run(script);

            // 縦 is the cell's top in points: rows are 15 points high, so A2 is at 15 and A3 at 30.
            Assert.Equal(new[] { "みかん", "15", "30" }, output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Take(3));
        }

        [Fact]
        public void Excel_ACommentShowsItsTextAndAuthor()
        {
            string output = Run("エクセルを起動する\n本は、エクセルで「" + Path.Combine(folder, "注.xlsx") + "」を開く\n表は、エクセルの選択シート\n" +
                "表の選択範囲は、「B2」\n升は、エクセルの選択セル\n注は、升へ「メモ」というコメントを追加したもの\n" +
                "コンソールへ注の内容を表示して改行する\nコンソールへ注の作成者を表示して改行する\n");

            // Excel writes the user's name as the author of a new comment.
            Assert.Equal(new[] { "メモ", Environment.UserName }, output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Take(2));
        }

        [Fact]
        public void Excel_ASheetAddedToABookGoesIntoThatBook()
        {
            // Two books are added and a sheet goes into the first only. The expected counts, 2 and
            // 1, show each new book starts with one sheet and that 本2 is untouched.
            string output = Run("エクセルを起動する\n本1は、エクセルへブックを追加したもの\n本2は、エクセルへブックを追加したもの\n" +
                "新は、本1へシートを追加したもの\nコンソールへ本1のワークシート数を表示して改行する\nコンソールへ本2のワークシート数を表示して改行する\n");

            Assert.Equal(new[] { "2", "1" }, output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Take(2));
        }

        [Fact]
        public void Excel_AWrongAddressIsError2008()
        {
            // Row 0 does not exist, so selecting "A0" must raise error 2008, read from エラー情報
            // inside the 発生した場合 block.
            string output = Run("エクセルを起動する\n本は、エクセルへブックを追加したもの\n表は、エクセルの選択シート\n" +
                "例外監視\n表の選択範囲は、「A0」\n発生した場合\nコンソールへエラー情報の番号を表示して改行する\n監視終わり\n");

            Assert.StartsWith("2008", output);
        }

        // Procedures named by a complement and a verb: 「…を保存せずに閉じる」, 「…で書式をクリアする」; a macro run
        // after a failed リンク (which leaves VB's Err set) runs through too.
        [Theory]
        [InlineData("例外監視\nパワーポイントをリンクする\n発生した場合\n監視終わり\nエクセルを起動する\n本は、エクセルへブックを追加したもの\n本にある「M」をマクロ実行\n")]
        [InlineData("エクセルを起動する\n本は、エクセルへブックを追加したもの\n本を保存せずに閉じる\n")]
        [InlineData("ワードを起動する\n書類は、ワードへ文章を追加したもの\n書類を保存せずに閉じる\n")]
        [InlineData("ワードを起動する\n書類は、ワードへ文章を追加したもの\n範囲は、ワードの選択範囲\n範囲で書式をクリアする\n")]
        public void ComplementAndVerb_AreOneProcedure(string script)
        {
            // 済 must be the first output, so each complement-and-verb line ran as a single
            // procedure without printing anything or stopping the script.
            Assert.StartsWith("済", Run(script + "コンソールへ「済」を表示して改行する\n"));
        }

        /// <summary>023 has no text member for a PowerPoint shape: the text set and read back is the shape's 名前.
        /// (Checked in a scratch build where リンク passes "" instead of null: prints 1, 1, 見出し.)</summary>
        [Fact(Skip = "Mono limit: パワーポイント.リンク, the only way to a presentation, attaches to a running PowerPoint with " +
            "Microsoft.VisualBasic Interaction.GetObject(null, \"PowerPoint.Application\"); Mono's GetObject throws error 429 " +
            "for a null path before any lookup (Marshal.GetActiveObject is not implemented in Mono)")]
        public void PowerPoint_ASlideGetsAPictureShapeWithAName()
        {
            string picture = Path.Combine(folder, "絵.png");
            // A small PNG is written with System.Drawing for the script to insert as a picture
            // shape.
            using (var bitmap = new System.Drawing.Bitmap(4, 3)) bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);

            string output = Run("パワーポイントをリンクする\n資料は、パワーポイントへ発表資料を追加したもの\n頁は、資料へ追加したもの\n" +
                "図は、頁へ「" + picture + "」を画像として追加したもの\n図の名前を「見出し」とする\n" +
                "コンソールへパワーポイントの発表資料数を表示して改行する\nコンソールへパワーポイントのスライドを表示して改行する\n" +
                "コンソールへ図の名前を表示して改行する\n");

            // The script expects one presentation, one slide, and the name set on the picture.
            Assert.Equal(new[] { "1", "1", "見出し" }, output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Take(3));
        }

        [Fact]
        public void Word_TextIsWrittenAndAWordReplaced()
        {
            string output = Run("ワードを起動する\n書類は、ワードで「" + Path.Combine(folder, "手紙.docx") + "」を開く\n範囲は、ワードの選択範囲\n" +
                "範囲の内容は、「今日は晴れです。明日も晴れです。」\n範囲で「晴れ」を「雨」へすべて置換する\n" +
                "範囲は、ワードの選択範囲\nコンソールへ範囲の内容を表示して改行する\n");

            // すべて置換 must replace both occurrences of 晴れ, and the range is taken again from the
            // selection before it is printed.
            Assert.Contains("今日は雨です。明日も雨です。", output);
        }
    }
}
