using System;
using System.Collections.Generic;
using System.IO;
using Landero.Parser;
using Xunit;

namespace Landero.Tests.FilePlugin
{
    /// <summary>Archives, GZIP and deflate of Landero.File, run from scripts by the Launcher.</summary>
    public class ArchiveTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public ArchiveTests()
        {
            Directory.CreateDirectory(folder);
        }

        string Run(string script)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            return LauncherProcess.RunFile(path);
        }

        string In(params string[] names) => Path.Combine(folder, Path.Combine(names));

        [Fact]
        public void Zip_ArchivesAFolderWithJapaneseNamesAndExtractsTheSameBytes()
        {
            Directory.CreateDirectory(In("元", "サブ"));
            File.WriteAllText(In("元", "日本語ファイル.txt"), "日本語の中身");
            var data = new byte[3000];
            new Random(7).NextBytes(data);
            File.WriteAllBytes(In("元", "サブ", "データ.bin"), data);

            string output = Run("「元」を「書庫.zip」へ圧縮する\n「書庫.zip」を「展開」へ解凍する\nコンソールへ「済」を表示して改行する\n");

            Assert.Contains("済", output);
            Assert.True(File.Exists(In("書庫.zip")));
            Assert.Equal("日本語の中身", File.ReadAllText(In("展開", "日本語ファイル.txt")));
            Assert.Equal(data, File.ReadAllBytes(In("展開", "サブ", "データ.bin")));
        }

        /// <summary>An entry is deleted by its name through the archive, or as an item of the archive's list.</summary>
        [Theory]
        [InlineData("書庫から「一.txt」を削除する\n")]
        [InlineData("項目は、書庫から「一.txt」でファイル一覧を取得したもの(1)\n項目を削除する\n")]
        public void Zip_ListsItsEntriesAndDeletesOne(string deletion)
        {
            Directory.CreateDirectory(In("元"));
            File.WriteAllText(In("元", "一.txt"), "1");
            File.WriteAllText(In("元", "二.txt"), "2");

            string output = Run("「元」を「書庫.zip」へ圧縮する\n書庫は、「書庫.zip」を書庫ファイルとして開く\n" + deletion +
                "目録は、書庫から「*」でファイル一覧を取得\nコンソールへ目録を表示して改行する\n「書庫.zip」を「展開」へ解凍する\n");

            // One entry is left, and it is the one not deleted. (The default wildcard is a lost string: it matches nothing.)
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "標準Zip書庫項目"));
            Assert.False(File.Exists(In("展開", "一.txt")));
            Assert.Equal("2", File.ReadAllText(In("展開", "二.txt")));
        }

        /// <summary>An engine that grants no file access (no SetDreamer) refuses the archive's list as it refuses its extraction.</summary>
        [Fact]
        public void Zip_ListIsRefusedToAScriptWithoutFileAccess()
        {
            Directory.CreateDirectory(In("元"));
            File.WriteAllText(In("元", "一.txt"), "1");
            Run("「元」を「書庫.zip」へ圧縮する\n");
            File.WriteAllText(In("script.rdr"), "「" + Path.Combine(LauncherProcess.Root, "bin", "Landero.File.dll") + "」を利用する\n" +
                "書庫は、「" + In("書庫.zip") + "」を書庫ファイルとして開く\n目録は、書庫から「*」でファイル一覧を取得\n");

            RuntimeHelper.InitApp();
            var errors = new List<string>();
            var engine = new ScriptEngine();
            engine.RuntimeError += (message, point, scope) => { errors.Add(message); return false; };
            engine.Run(new ScriptParser(true).ParseFrom(In("script.rdr")), null);

            Assert.Contains(errors, message => message.Contains("Read: " + In("書庫.zip")));
        }

        [Fact]
        public void Gzip_FileComesBackUnchanged()
        {
            File.WriteAllText(In("元.txt"), "圧縮する中身です。圧縮する中身です。");

            string output = Run("GZIP圧縮方式で「元.txt」を「元.gz」へ圧縮する\nGZIP圧縮方式で「元.gz」を「戻り.txt」へ解凍する\nコンソールへ「済」を表示して改行する\n");

            Assert.Contains("済", output);
            Assert.Equal(new byte[] { 0x1F, 0x8B }, Head(In("元.gz"), 2));
            Assert.Equal(File.ReadAllBytes(In("元.txt")), File.ReadAllBytes(In("戻り.txt")));
        }

        [Fact]
        public void Deflate_FileComesBackUnchanged()
        {
            File.WriteAllText(In("元.txt"), "圧縮する中身です。圧縮する中身です。");

            string output = Run("デフレート圧縮方式で「元.txt」を「元.df」へ圧縮する\nデフレート圧縮方式で「元.df」を「戻り.txt」へ解凍する\nコンソールへ「済」を表示して改行する\n");

            Assert.Contains("済", output);
            Assert.True(new FileInfo(In("元.df")).Length < new FileInfo(In("元.txt")).Length);
            Assert.Equal(File.ReadAllBytes(In("元.txt")), File.ReadAllBytes(In("戻り.txt")));
        }

        /// <summary>Compressing a file that is not there is error 201 and leaves the destination as it was (it was emptied).</summary>
        [Theory]
        [InlineData("GZIP圧縮方式")]
        [InlineData("デフレート圧縮方式")]
        public void Compressing_AMissingFileKeepsTheDestination(string method)
        {
            File.WriteAllText(In("既存.gz"), "前の中身");

            string output = Run("例外監視\n  " + method + "で「無い.txt」を「既存.gz」へ圧縮する\n発生した場合\n" +
                "  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n");

            Assert.StartsWith("201\n", output);
            Assert.Equal("前の中身", File.ReadAllText(In("既存.gz")));
        }

        [Fact]
        public void ArchiveWhoseLibraryIsAbsent_FailsAndExtractsNothing()
        {
            var data = new byte[100];
            new Random(3).NextBytes(data);
            File.WriteAllBytes(In("古い.lzh"), data);

            Directory.CreateDirectory(In("元"));
            File.WriteAllText(In("元", "一.txt"), "1");

            // The same verb takes a zip (the built-in archiver), then fails on an LZH: its DLL is not here, so no
            // archiver accepts it but the built-in zip reader, which refuses it.
            string output = Run("「元」を「書庫.zip」へ圧縮する\nコンソールへ「圧縮した」を表示して改行する\n" +
                "例外監視\n  「古い.lzh」を「展開」へ解凍する\n  コンソールへ「解凍した」を表示して改行する\n" +
                "発生した場合\n  コンソールへ「失敗」を表示して改行する\n監視終わり\n");

            Assert.Contains("圧縮した", output);
            Assert.Contains("失敗", output);
            Assert.DoesNotContain("解凍した", output);
            Assert.False(Directory.Exists(In("展開")));
        }

        [Fact]
        public void Zip_ArchivingAFileAgainReplacesItsEntry()
        {
            File.WriteAllText(In("一.txt"), "1");

            // Was 2: the second 圧縮 added a second entry of the same name.
            string output = Run("「一.txt」を「書庫.zip」へ圧縮する\n「一.txt」を「書庫.zip」へ圧縮する\n" +
                "書庫は、「書庫.zip」を書庫ファイルとして開く\nコンソールへ書庫から「*」でファイル一覧を取得したものの個数を表示して改行する\n");

            Assert.StartsWith("1\n", output);
        }

        static byte[] Head(string path, int count)
        {
            var head = new byte[count];
            using (var stream = File.OpenRead(path)) stream.Read(head, 0, count);
            return head;
        }
    }
}
