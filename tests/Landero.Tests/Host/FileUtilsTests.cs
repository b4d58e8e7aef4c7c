/*
 * Checks FileUtils' encoding detection, text saving and reading, and its file and folder listings
 * against a temporary folder. The constructor builds that folder for each test, with a.txt, b.csv
 * and c.log at the top and d.txt in the subfolder 下位. Dispose deletes it recursively afterwards,
 * so files a test adds do not reach the next test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using brirevo;
using Xunit;

namespace Landero.Tests.Host
{
    public class FileUtilsTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps parallel or repeated runs from sharing files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "landero-fileutils-" + Guid.NewGuid().ToString("N"));

        public FileUtilsTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "下位"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "b.csv"), "b");
            File.WriteAllText(Path.Combine(dir, "c.log"), "c");
            File.WriteAllText(Path.Combine(dir, "下位", "d.txt"), "d");
        }

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void DetectEncoding_TellsTheJapaneseEncodingsApart()
        {
            const string text = "日本語のテキスト";
            // The same text is encoded with the code pages ISO-2022-JP (50220), EUC-JP (51932),
            // UTF-8 (65001) and Shift_JIS (932), and DetectEncoding must name each one from the
            // bytes alone.
            Assert.Equal(50220, FileUtils.DetectEncoding(Encoding.GetEncoding(50220).GetBytes(text)).CodePage);
            Assert.Equal(51932, FileUtils.DetectEncoding(Encoding.GetEncoding(51932).GetBytes(text)).CodePage);
            Assert.Equal(65001, FileUtils.DetectEncoding(Encoding.UTF8.GetBytes(text)).CodePage);
            Assert.Equal(932, FileUtils.DetectEncoding(Encoding.GetEncoding(932).GetBytes(text)).CodePage);
        }

        [Fact]
        public void OpenText_ReadsAFileInTheEncodingItWasSavedIn()
        {
            string path = Path.Combine(dir, "sjis.txt");
            FileUtils.SaveText("こんにちは、世界", path, Encoding.GetEncoding(932), false);
            // OpenText gets no encoding, so the code page 932 it reports through found must come
            // from reading the saved bytes.
            Assert.Equal("こんにちは、世界", FileUtils.OpenText(path, out Encoding found));
            Assert.Equal(932, found.CodePage);
        }

        [Fact]
        public void GetFileList_TakesSeveralWildcardsSeparatedBySemicolons()
        {
            // The two patterns are joined by a semicolon and listed from the top folder only, so
            // subfolder d.txt and c.log are left out; sorting is needed because listing order is
            // not fixed.
            var names = FileUtils.GetFileList(Path.Combine(dir, "*.txt;*.csv"), FileFolderListResult.NameOnly);
            Assert.Equal(new[] { "a.txt", "b.csv" }, names.OrderBy(n => n, StringComparer.Ordinal).ToArray());
            var full = FileUtils.GetFileList(Path.Combine(dir, "*.log"), FileFolderListResult.FullPath);
            Assert.Equal(new[] { Path.Combine(dir, "c.log") }, full);
        }

        [Fact]
        public void GetFileListAll_WalksSubfoldersWithRelativeOrFullNames()
        {
            var relative = FileUtils.GetFileListAll(dir, FileFolderListResult.FilesOnly);
            Assert.Contains("下位" + Path.DirectorySeparatorChar + "d.txt", relative);
            var full = FileUtils.GetFileListAll(dir, FileFolderListResult.FullPath);
            Assert.Contains(Path.Combine(dir, "下位", "d.txt"), full);
            // Four means only the fixture's files are listed, with folders left out: a.txt, b.csv,
            // c.log and 下位/d.txt.
            Assert.Equal(4, full.Length);
        }

        [Fact]
        public void GetDirectoryListAll_WalksSubfoldersAndListsThoseMatchingThePattern()
        {
            Directory.CreateDirectory(Path.Combine(dir, "下位", "x1"));
            Directory.CreateDirectory(Path.Combine(dir, "x2"));
            var all = FileUtils.GetDirectoryListAll(dir, FileFolderListResult.Full);
            // Names are relative to dir, and the ordinal sort puts ASCII "x2" before "下位".
            Assert.Equal(new[] { "x2", "下位", Path.Combine("下位", "x1") }, all.OrderBy(n => n, StringComparer.Ordinal).ToArray());
            // The x* pattern is matched against folder names at every depth, so 下位 drops out but
            // its child x1 stays.
            var matching = FileUtils.GetDirectoryListAll(Path.Combine(dir, "x*"), FileFolderListResult.Full);
            Assert.Equal(new[] { "x2", Path.Combine("下位", "x1") }, matching.OrderBy(n => n, StringComparer.Ordinal).ToArray());
        }

        [Fact]
        public void OnlyLabel_OfAFileWithoutExtensionInAFolderWithADot_IsTheFileName()
        {
            // The dot in the folder v1.2 must not be taken as the start of an extension.
            Assert.Equal("readme", FileUtils.OnlyLabel(Path.Combine("v1.2", "readme")));
        }
    }
}
