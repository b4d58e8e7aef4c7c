using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Landero.Tests.FilePlugin
{
    /// <summary>Drives, shortcuts, binary files and version information of Landero.File, run from scripts by the Launcher.</summary>
    public class FileUtilityTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public FileUtilityTests()
        {
            Directory.CreateDirectory(folder);
        }

        string Run(string script)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            return LauncherProcess.RunFile(path);
        }

        string In(string name) => Path.Combine(folder, name);

        [Fact]
        public void Drives_AreListedWithTheirSizes()
        {
            string output = Run("コンソールへドライブの一覧を表示して改行する\n情報は、「/」というドライブを取得\n" +
                "コンソールへ情報の容量を表示して改行する\nもし「/」というドライブが利用できるなら\n  コンソールへ「利用できる」を表示して改行する\nもし終わり\n");

            Assert.Contains("/", output);
            Assert.Contains(new DriveInfo("/").TotalSize.ToString(), output);
            Assert.Contains("利用できる", output);
        }

        [Fact]
        public void Shortcut_IsWrittenAndReadBack()
        {
            File.WriteAllText(In("対象.txt"), "中身");

            string output = Run("ショートカットファイルとして「" + In("対象.txt") + "」を「-x 引数」で「" + In("近道.lnk") + "」へ作成する\n" +
                "情報は、ショートカットファイルとして「" + In("近道.lnk") + "」を開く\n" +
                "コンソールへ情報の対象ファイル名を表示して改行する\nコンソールへ情報の引数を表示して改行する\n");

            Assert.Contains(In("対象.txt"), output);
            Assert.Contains("-x 引数", output);
            // The Shell Link header: its size, 0x4C, little-endian.
            Assert.Equal(new byte[] { 0x4C, 0, 0, 0 }, Head(In("近道.lnk"), 4));
        }

        /// <summary>Opened again, the file keeps its bytes past the new ones, unless it is opened write-only, which clears it.</summary>
        [Theory]
        [InlineData("開く", new byte[] { 7, 200 })]
        [InlineData("書き込み専用で開く", new byte[] { 7 })]
        public void BinaryFile_BytesAreWrittenAndReadBackAndTheFileOpensAgainAfterClosing(string reopen, byte[] expected)
        {
            string output = Run("バイナリファイルを帳として作る\n帳に「data.bin」を開く\n帳へ65を書き込む\n帳へ200を書き込む\n帳を閉じる\n" +
                "バイナリファイルを読として作る\n読に「data.bin」を開く\nコンソールへ読から読み取ったものを表示して改行する\n" +
                "コンソールへ読から読み取ったものを表示して改行する\n読を閉じる\n帳に「data.bin」を" + reopen + "\n帳へ7を書き込む\n帳を閉じる\n");

            Assert.Equal(expected, File.ReadAllBytes(In("data.bin")));
            Assert.StartsWith("65\n200\n", output);
        }

        [Fact]
        public void BinaryFile_MixedTypesAreWrittenInTheirWidths()
        {
            string output = Run("バイナリファイルを帳として作る\n帳に「data.bin」を開く\n帳へ258を整数として書き込む\n帳へ真を真偽値として書き込む\n" +
                "帳へ1.5を倍精度浮動小数点数として書き込む\n帳へ「a𠮷」を文字列として書き込む\n帳を閉じる\nコンソールへ「済」を表示して改行する\n");

            Assert.Contains("済", output);
            // The text's surrogate pair goes whole, as UTF-8's four bytes (was an error after "a").
            var expected = new byte[] { 2, 1, 0, 0, 1 }.Concat(BitConverter.GetBytes(1.5)).Concat(new byte[] { 0x61, 0xF0, 0xA0, 0xAE, 0xB7 }).ToArray();
            Assert.Equal(expected, File.ReadAllBytes(In("data.bin")));
        }

        [Fact]
        public void BinaryFile_EncodingChangedWhileOpenAppliesToLaterTextAndKeepsTheFileOpen()
        {
            string output = Run("バイナリファイルを帳として作る\n帳に「data.bin」を開く\n帳へ「AB」を文字列として書き込む\n" +
                "帳のエンコードは、「shift_jis」\n帳へ「日本」を文字列として書き込む\n帳を0へ移動する\n帳のエンコードは、「utf-8」\n" +
                "コンソールへ帳から2だけ文字列として読み取ったものを表示して改行する\n帳のエンコードは、「shift_jis」\n" +
                "コンソールへ帳から2だけ文字列として読み取ったものを表示して改行する\n帳を閉じる\n");

            // The second switch comes after a read: the bytes the file had read ahead are still read.
            Assert.StartsWith("AB\n日本\n", output);
            Assert.Equal(new byte[] { 0x41, 0x42, 0x93, 0xFA, 0x96, 0x7B }, File.ReadAllBytes(In("data.bin")));
        }

        /// <summary>Opening another file without closing the first writes to the new one (65 and 66 both went to the first).</summary>
        [Fact]
        public void BinaryFile_OpeningAnotherFileWritesThere()
        {
            Run("帳は、バイナリファイル\n帳に「a.bin」を開く\n帳へ65を書き込む\n帳に「b.bin」を書き込み専用で開く\n帳へ66を書き込む\n帳を閉じる\n");

            Assert.Equal(new byte[] { 65 }, File.ReadAllBytes(In("a.bin")));
            Assert.Equal(new byte[] { 66 }, File.ReadAllBytes(In("b.bin")));
        }

        /// <summary>Reading 長さ after a write in place leaves the position where it was (Mono's FileStream.Length moved it).</summary>
        [Fact]
        public void BinaryFile_LengthReadAfterAWriteInPlaceKeepsThePosition()
        {
            File.WriteAllText(In("data.bin"), "abcdef");

            string output = Run("バイナリファイルを帳として作る\n帳に「data.bin」を開く\n帳から文字として読み取る\n帳から文字として読み取る\n" +
                "帳へ「X」を文字列として書き込む\nコンソールへ帳の長さを表示して改行する\n" +
                "コンソールへ帳から文字として読み取ったものを表示して改行する\n帳を閉じる\n");

            Assert.StartsWith("6\nd\n", output);
            Assert.Equal("abXdef", File.ReadAllText(In("data.bin")));
        }

        /// <summary>Unsigned values read back are numbers: added, compared, multiplied (were joined as text: 40008, 2001; ×; #127).</summary>
        [Fact]
        public void BinaryFile_UnsignedValuesReadBackAreNumbers()
        {
            string output = Run("書はバイナリファイル\n書に「u.bin」を開く\n書へ4000を符号なし整数として書き込む\n書へ200をバイトとして書き込む\n" +
                "書へ60000を符号なし短整数として書き込む\n書へ10000000000を符号なし長整数として書き込む\n書を0へ移動する\n" +
                "A=書から符号なし整数として読み取ったもの\nB=書からバイトとして読み取ったもの\nC=書から符号なし短整数として読み取ったもの\n" +
                "D=書から符号なし長整数として読み取ったもの\n書を閉じる\nコンソールへA+8&「/」&B+1&「/」&C+1&「/」&D+1&「/」&A×2&「/」&A－1&「/」&(A>3)を表示して改行する\n" +
                "もしA+8が4008なら\n  コンソールへ「等しい」を表示して改行する\nもし終わり\n");

            Assert.StartsWith("4008/201/60001/10000000001/8000/3999/○\n等しい\n", output);
        }

        [Fact]
        public void VersionInformation_OfAnAssemblyIsRead()
        {
            string launcher = Path.Combine(LauncherProcess.Root, "bin", "Launcher.exe");

            string output = Run("情報は、ファイルバージョン情報(「" + launcher + "」)\nコンソールへ情報のバージョンを表示して改行する\n" +
                "コンソールへ情報のファイル名を表示して改行する\n");

            Assert.StartsWith(System.Diagnostics.FileVersionInfo.GetVersionInfo(launcher).FileVersion + "\n" + launcher + "\n", output);
        }

        /// <summary>A missing file is error 201 when a constructor reports it too, as in script_full.exe (was 901).</summary>
        [Fact]
        public void VersionInformation_OfAMissingFileIsError201()
        {
            string output = Run("例外監視\n  情報は、ファイルバージョン情報(「無い.dll」)\n発生した場合\n  コンソールへエラー情報の番号を表示して改行する\n監視終わり\n");

            Assert.StartsWith("201\n", output);
        }

        static byte[] Head(string path, int count)
        {
            var head = new byte[count];
            using (var stream = File.OpenRead(path)) stream.Read(head, 0, count);
            return head;
        }
    }
}
