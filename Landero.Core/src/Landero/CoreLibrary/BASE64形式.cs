/*
 * Converts text, byte arrays and files to Base64 strings, and decodes Base64 back into text, byte
 * arrays, images, icons and wave sounds. The class holds no state. Text is turned into bytes
 * through a chosen character encoding, or the system default when none is given. The image, icon
 * and sound decoders all go through バイナリ配列へ変換, so they share its handling of malformed input.
 */
using System;
using Landero.CoreLibrary;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Landero語の「BASE64形式」種類を提供する
    /// </summary>
    [種類(DocUrl = "/core/base64.htm")]
    [説明("「BASE64形式」種類では、BASE64形式のエンコードに関する機能が利用できます。")]
    public class BASE64形式 : ILanderoStaticClass
    {
        [自分へ]
        [動詞("変換")]
        public string 変換([を] string 文字列, [で][省略]System.Text.Encoding 文字コード)
        {
            // An omitted encoding arrives as null and falls back to Encoding.Default, which can
            // differ between machines, so the same text may give different Base64 on each.
            if (文字コード == null) 文字コード = System.Text.Encoding.Default;

            return System.Convert.ToBase64String(
                文字コード.GetBytes(文字列)
                );
        }
        [自分へ]
        [動詞("変換")]
        public string 変換([を] byte[] バイナリ配列)
        {
            return System.Convert.ToBase64String(バイナリ配列);
        }

        [自分へ]
        [手順名("ファイルを", "変換")]
        public string ファイルを変換([という] string ファイル名)
        {
            // The whole file is read into memory before encoding; the output grows by a third,
            // e.g. 3 bytes become 4 characters.
            return System.Convert.ToBase64String(
                System.IO.File.ReadAllBytes(ファイル名));
        }

        [自分から]
        [手順名("文字列へ", "変換")]
        public string 文字列へ変換([を] string BASE64文字列, [で][省略]System.Text.Encoding 文字コード)
        {
            // Decoding must use the encoding that produced the bytes; a mismatch yields garbled
            // text rather than an error.
            if (文字コード == null) 文字コード = System.Text.Encoding.Default;
            return 文字コード.GetString(
                System.Convert.FromBase64String(BASE64文字列));
        }

        [自分から]
        [手順名("バイナリ配列へ", "変換")]
        public byte[] バイナリ配列へ変換([を] string BASE64文字列)
        {
            return System.Convert.FromBase64String(BASE64文字列);
        }

        [自分から]
        [手順名("画像へ", "変換")]
        public WinControl.プロデル画像 画像へ変換([を] string BASE64文字列)
        {
            // Malformed Base64 throws in バイナリ配列へ変換 before any image object is constructed.
            return new WinControl.プロデル画像(バイナリ配列へ変換(BASE64文字列));
        }

        [自分から]
        [手順名("アイコンへ", "変換")]
        public WinControl.プロデルアイコン アイコンへ変換([を] string BASE64文字列)
        {
            return new WinControl.プロデルアイコン(バイナリ配列へ変換(BASE64文字列));
        }

        [自分から]
        [手順名("効果音へ", "変換")]
        public WaveSoundFile ToWaveSoundFile([を] string BASE64文字列)
        {
            return new WaveSoundFile(this.バイナリ配列へ変換(BASE64文字列));
        }
    }
}
