using System;
using System.IO;
using System.Text;
using Xunit;

namespace Landero.Tests.Data
{
    /// <summary>データ表, データセット and XML文章 (Landero.Data.Base) from scripts run by the Launcher, on files in a folder of their own.</summary>
    public class TableAndXmlTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public TableAndXmlTests()
        {
            Directory.CreateDirectory(folder);
        }

        string In(string name) => Path.Combine(folder, name);

        string Run(string script)
        {
            string path = In("script.rdr");
            File.WriteAllText(path, script, new UTF8Encoding(false));
            return LauncherProcess.RunFile(path, timeoutSeconds: 30);
        }

        [Fact(Skip = "the file extensions, separators and quotes of データ表's CSV/TSV reading and writing are StringTable entries 15-21, whose text is lost")]
        public void DataTable_SavesAndLoadsCsvAndTabSeparatedFilesInTheirEncodings()
        {
            File.WriteAllText(In("元.csv"), "番号,名前\r\n1,\"甲,乙\"\r\n2,丙\r\n", Encoding.GetEncoding(932));

            string output = Run("表は、データ表()\n表へ「元.csv」から読み込む\n" +
                "コンソールへ「行数:」&表の行数を表示して改行する\n" +
                "表を「先.tsv」へ保存する\n");

            Assert.Contains("行数:2", output);
            Assert.Contains("甲,乙\t", File.ReadAllText(In("先.tsv"), Encoding.GetEncoding(932)));
        }

        /// <summary>A type name set to a column's データ型 is the type, not a value of its name (バイナリファイル's 真偽値, 基本数学計算's 整数).</summary>
        [Theory]
        [InlineData("文字列", "System.String")]
        [InlineData("真偽値", "System.Boolean")]
        [InlineData("整数", "System.Int32")]
        public void DataTable_ColumnTakesATypeByName(string type, string expected)
        {
            string output = Run("表は、データ表()\n列は、表へ「名前」という列を加えたもの\n列のデータ型を" + type + "とする\n" +
                "コンソールへ列のデータ型を表示して改行する\n");

            Assert.StartsWith(expected + "\n", output);
        }

        /// <summary>A 浮動小数 in a row keeps its decimals in a 倍浮動小数 column (was 0.100000001490116).</summary>
        [Fact]
        public void DataTable_DoubleColumnKeepsAFractionOfARow()
        {
            string output = Run("表は、データ表()\n列は、表へ「値」という列を加えたもの\n列のデータ型を倍浮動小数とする\n" +
                "表へ{0.1}を加える\nコンソールへ(表から「値」を一覧で取得したもの)を表示して改行する\n");

            Assert.StartsWith("{0.1}\n", output);
        }

        const string Books = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<本棚><本><番号>1</番号><題>坊っちゃん</題></本><本><番号>2</番号><題>こころ</題></本></本棚>\n";

        [Fact]
        public void DataSet_LoadsAndSavesXml()
        {
            File.WriteAllText(In("元.xml"), Books);

            string output = Run("セットは、データセット()\nセットへ「元.xml」を読み込む\nセットを「先.xml」へ保存する\n" +
                "新セットは、データセット()\n新セットへ「先.xml」を読み込む\n" +
                "コンソールへ「表:」&新セットのテーブル一覧を表示して改行する\n" +
                "コンソールへ「数:」&新セットのテーブル数を表示して改行する\n");

            Assert.Contains("表:", output);
            Assert.Contains("本", output.Substring(output.IndexOf("表:")));
            Assert.Contains("数:1", output);
            Assert.Contains("<題>こころ</題>", File.ReadAllText(In("先.xml")));
        }

        [Fact]
        public void DataSet_SavesAndLoadsItsSchema()
        {
            File.WriteAllText(In("元.xml"), Books);

            string output = Run("セットは、データセット()\nセットへ「元.xml」を読み込む\nセットを「先.xsd」へスキーマとして保存する\n" +
                "新セットは、データセット()\n新セットへ「先.xsd」をスキーマとして読み込む\n" +
                "コンソールへ「数:」&新セットのテーブル数を表示して改行する\n");

            Assert.Contains("数:1", output);
            Assert.Contains("name=\"題\"", File.ReadAllText(In("先.xsd")));
        }

        [Fact]
        public void Xml_LoadsAFileAndSavesItFormatted()
        {
            File.WriteAllText(In("元.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<本棚><本>坊っちゃん</本></本棚>\n");

            string output = Run("文書は、XML文章(「元.xml」, 偽)\n" +
                "コンソールへ「根:」&文書のルート要素名を表示して改行する\n" +
                "D=辞書\nDの「無い」を「x」とする\nDの「本」を「こころ」とする\n文書：「本棚」を{D}へ更新する\n" +
                "文書の整形は、真\n文書を「先.xml」へ保存する\n");

            // 更新 passes over a child the element lacks (was an index error, the update half done).
            Assert.Contains("根:本棚", output);
            Assert.Contains("<本棚>\n  <本>こころ</本>\n</本棚>", File.ReadAllText(In("先.xml")).Replace("\r\n", "\n"));
        }

        [Fact]
        public void Xml_SelectsElementsByXPath()
        {
            File.WriteAllText(In("元.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<!--メモ--><本棚><本>坊っちゃん</本><本>こころ</本><雑誌 /></本棚>\n");

            string output = Run("文書は、XML文章(「元.xml」, 偽)\n" +
                "本たちは、文書から「/本棚/本」という要素をすべて取得\n" +
                "コンソールへ「本:」&本たちを表示して改行する\n" +
                "根は、文書のルート要素\nコンソールへ「根:」&根の名前&「/」&根の値を表示して改行する\n" +
                "注たちは、文書から「#comment」を取得したもの\nコンソールへ「注:」&注たちを表示して改行する\n");

            // An element is its text; a node 取得 selects that is no element is 無 (was a cast error).
            Assert.Contains("本:{坊っちゃん,こころ}\n根:本棚/坊っちゃんこころ\n注:{無}\n", output);
        }

        /// <summary>A document's attributes are its root element's: one is found by 属性を取得 and by its name after の; it gives its 名前 and 値 and is its 値 as text.</summary>
        [Fact]
        public void Xml_FindsAnAttributeOfTheRootByName()
        {
            File.WriteAllText(In("元.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<本棚 種=\"和書\"><本>こころ</本></本棚>\n");

            string output = Run("文書は、XML文章(「元.xml」, 偽)\n" +
                "種は、文書から「種」という属性を取得したもの\n" +
                "コンソールへ「属性:」&種の名前&「/」&種の値を表示して改行する\n" +
                "コンソールへ「名前:」&文書の「種」を表示して改行する\n");

            Assert.Contains("属性:種/和書\n名前:和書\n", output);
        }

        /// <summary>An attribute of a child element selected by XPath is an XML属性, from 要素をすべて取得 and after の.</summary>
        [Fact]
        public void Xml_SelectsAttributesByXPath()
        {
            File.WriteAllText(In("元.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<店 名=\"八百屋\"><品 種=\"果物\" 値段=\"80.5\">りんご</品><品 種=\"野菜\" 値段=\"120\">なす</品></店>\n");

            string output = Run("文書は、XML文章(「元.xml」, 偽)\n" +
                "値段たちは、文書から「//品/@値段」という要素をすべて取得\n値段は、値段たちの1\n" +
                "コンソールへ「全:」&値段たち&「/」&値段の名前&「/」&値段の値を表示して改行する\n" +
                "種は、文書の「/店/品/@種」\nコンソールへ「道:」&種の名前&「/」&種の値を表示して改行する\n");

            Assert.Contains("全:{80.5,120}/値段/80.5\n道:種/果物\n", output);
        }

        [Fact]
        public void Xml_CreatesNodesAndSavesThem()
        {
            string output = Run("文書は、XML文章()\n文書へ「本棚」という要素を作る\n文書へ「メモ」でコメントを加える\n" +
                "文書を「先.xml」へ保存する\n");

            string saved = File.ReadAllText(In("先.xml"));
            Assert.Contains("<本棚", saved);
            Assert.Contains("<!--メモ-->", saved);
        }
    }
}
