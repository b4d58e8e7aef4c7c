using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Landero.Tests.PGraphics
{
    /// <summary>Image effects, the canvas and the turtle of Landero.PGraphics, run from scripts by the Launcher; the saved pictures are checked.</summary>
    public class PGraphicsScriptTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public PGraphicsScriptTests()
        {
            Directory.CreateDirectory(folder);
        }

        /// <summary>Runs the script; its console output comes first (Mono may add "Could not set X locale modifiers" after it).</summary>
        string Run(string script)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            return LauncherProcess.RunFile(path, null, 30);
        }

        Color PixelOf(string name, int x, int y)
        {
            using (var bitmap = new Bitmap(Path.Combine(folder, name)))
            {
                return bitmap.GetPixel(x, y);
            }
        }

        [Theory]
        [InlineData("ネガポジ反転", 0, 255, 255)]
        [InlineData("グレイスケール化", 85, 85, 85)]     // the mean of the channels
        [InlineData("ソラリゼーション", 145, 0, 0)]       // a channel at or above 128 becomes 400 - v
        [InlineData("エンボス加工", 128, 128, 128)]       // a flat picture has no edges
        [InlineData("セピア化", 106, 76, 46)]            // luma 76, +30 red, -30 blue
        public void Effect_ChangesARedPictureByItsRule(string effect, int red, int green, int blue)
        {
            using (var picture = new Bitmap(4, 4))
            {
                using (var g = Graphics.FromImage(picture)) g.Clear(Color.Red);
                picture.Save(Path.Combine(folder, "赤.png"));
            }

            string output = Run("絵は、画像効果として「赤.png」を" + effect + "したもの\n絵を「結果.png」へ保存する\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.FromArgb(255, red, green, blue).ToArgb(), PixelOf("結果.png", 2, 2).ToArgb());
        }

        /// <summary>A 4x4 picture, black in its left half and 200,100,50 in its right half.</summary>
        void SaveHalfPicture(string name)
        {
            using (var picture = new Bitmap(4, 4))
            {
                using (var g = Graphics.FromImage(picture))
                {
                    g.Clear(Color.FromArgb(200, 100, 50));
                    g.FillRectangle(Brushes.Black, 0, 0, 2, 4);
                }
                picture.Save(Path.Combine(folder, name));
            }
        }

        [Theory]
        [InlineData("鮮明化した", 233, 116, 58)]          // 17 x itself less its neighbours, over the weights (12 at the border)
        [InlineData("3だけモザイクをかけた", 66, 33, 16)]  // the mean of the 3x3 block from 0,0
        [InlineData("1だけぼかした", 100, 50, 25)]         // the mean of itself and its left neighbour (row 0 has no upper one)
        public void NeighbourhoodEffect_MixesTheColorsAtTheBoundaryAndKeepsAFlatCorner(string effect, int red, int green, int blue)
        {
            SaveHalfPicture("半.png");

            string output = Run("絵は、画像効果として「半.png」を" + effect + "もの\n絵を「結果.png」へ保存する\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.FromArgb(255, red, green, blue).ToArgb(), PixelOf("結果.png", 2, 0).ToArgb());
            Assert.Equal(Color.FromArgb(255, 200, 100, 50).ToArgb(), PixelOf("結果.png", 3, 0).ToArgb());
        }

        [Theory]
        [InlineData("RGBフィルタ", "赤を-100", "青を100", 0, 0, 100, 100, 100, 150)]    // added, then cut to 0..255
        [InlineData("HLSフィルタ", "色相を-90", "輝度を0.1", 26, 26, 26, 192, 88, 213)]  // hue 20 turns to 290, lightness 0.49 to 0.59
        public void FilterObject_ShiftsEachPixelBySettings(string filter, string setting1, string setting2,
            int leftRed, int leftGreen, int leftBlue, int rightRed, int rightGreen, int rightBlue)
        {
            SaveHalfPicture("半.png");

            string output = Run(filter + "をフィルタ1として作る\nフィルタ1の" + setting1 + "とする\nフィルタ1の" + setting2 + "とする\n" +
                "絵は、フィルタ1を「半.png」へ適用したもの\n絵を「結果.png」へ保存する\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.FromArgb(255, leftRed, leftGreen, leftBlue).ToArgb(), PixelOf("結果.png", 0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(255, rightRed, rightGreen, rightBlue).ToArgb(), PixelOf("結果.png", 3, 0).ToArgb());
        }

        [Fact]
        public void MosaicFilter_WithItsStrengthUnsetKeepsThePicture()
        {
            SaveHalfPicture("半.png");

            string output = Run("モザイクフィルタをフィルタ1として作る\n" +
                "絵は、フィルタ1を「半.png」へ適用したもの\n絵を「結果.png」へ保存する\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.FromArgb(255, 0, 0, 0).ToArgb(), PixelOf("結果.png", 1, 0).ToArgb());
            Assert.Equal(Color.FromArgb(255, 200, 100, 50).ToArgb(), PixelOf("結果.png", 2, 0).ToArgb());
        }

        [Theory]
        [InlineData("絵は、画像効果として「半.png」を1だけモザイクをかけたもの")]   // a block needs at least 2 pixels
        [InlineData("HLSフィルタをフィルタ1として作る\n  フィルタ1の輝度を2とする")]  // lightness shifts by -1..1
        public void Effect_RejectsASettingOutOfRange(string statement)
        {
            SaveHalfPicture("半.png");

            string output = Run("例外監視\n  " + statement + "\n  コンソールへ「通った」を表示する\n" +
                "発生した場合\n  コンソールへ「範囲外」を表示する\n監視終わり\n");

            Assert.StartsWith("範囲外", output);
        }

        [Theory]
        [InlineData("png")]
        [InlineData("jpg")]
        [InlineData("bmp")]
        public void Canvas_SavesARectangleWhereTheScriptPutIt(string extension)
        {
            string output = Run(
                "ウィンドウを窓として作る\n" +
                "キャンバスをキャンバス1として作る\n" +
                "キャンバス1の位置と大きさを{0,0,40,40}とする\n" +
                "窓へキャンバス1を貼る\n" +
                "四角は、キャンバス1へ四角形を描いたもの\n" +
                "四角の位置と大きさを{10,10,20,10}とする\n" +
                "四角の背景色を「赤」とする\n" +
                "キャンバス1を「図." + extension + "」へ保存する\n" +
                "窓を閉じる\n" +
                "コンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            using (var picture = new Bitmap(Path.Combine(folder, "図." + extension)))
            {
                var format = extension == "png" ? ImageFormat.Png : extension == "jpg" ? ImageFormat.Jpeg : ImageFormat.Bmp;
                Assert.Equal(format.Guid, picture.RawFormat.Guid);
                // Red inside the rectangle (JPEG only nearly), not outside it.
                Color inside = picture.GetPixel(20, 15), outside = picture.GetPixel(5, 5);
                Assert.True(inside.R > 200 && inside.G < 50 && inside.B < 50, inside.ToString());
                Assert.False(outside.R > 200 && outside.G < 50 && outside.B < 50, outside.ToString());
            }
        }

        [Fact]
        public void Canvas_FindsTheShapeUnderAPointAndNoneBesideIt()
        {
            string output = Run(
                "ウィンドウを窓として作る\n" +
                "キャンバスをキャンバス1として作る\n" +
                "キャンバス1の位置と大きさを{0,0,100,100}とする\n" +
                "窓へキャンバス1を貼る\n" +
                "四角は、キャンバス1へ四角形を描いたもの\n" +
                "四角の位置と大きさを{10,10,20,10}とする\n" +
                "図は、キャンバス1から{20,15}を選択したもの\n" +
                "コンソールへ図を表示して改行する\n" +
                "無しは、キャンバス1から{50,50}を選択したもの\n" +
                "コンソールへ「<」&無し&「>」を表示して改行する\n" +
                // 図形一覧 is a List<キャンバス図形>: a script list (was #127 for 個数, #115 when held).
                "一覧は、キャンバス1の図形一覧\n" +
                "コンソールへ一覧の個数を表示して改行する\n" +
                "窓を閉じる\n");

            Assert.StartsWith("Landero.PGraphics.四角形図形" + Environment.NewLine + "<>" + Environment.NewLine + "1" + Environment.NewLine, output);
        }

        /// <summary>A turtle on a 100x100 canvas draws a 60x60 square from 20,80 (it starts heading up).</summary>
        const string Square =
            "ウィンドウを窓として作る\n" +
            "キャンバスをキャンバス1として作る\n" +
            "キャンバス1の位置と大きさを{0,0,100,100}とする\n" +
            "窓へキャンバス1を貼る\n" +
            "カメをカメ1として作る\n" +
            "カメ1をキャンバス1へ表示する\n" +
            "カメ1の位置を{20,80}とする\n" +
            "4回繰り返す\n" +
            "  カメ1を60だけ進める\n" +
            "  カメ1が90だけ右へ回る\n" +
            "繰り返し終わり\n";

        [Fact]
        public void Turtle_DrawsASquare()
        {
            string output = Run(Square + "キャンバス1を「亀.png」へ保存する\n窓を閉じる\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            foreach (var side in new[] { new Point(20, 50), new Point(50, 20), new Point(80, 50), new Point(50, 80) })
            {
                Assert.NotEqual(Color.White.ToArgb(), PixelOf("亀.png", side.X, side.Y).ToArgb());
            }
            Assert.Equal(Color.White.ToArgb(), PixelOf("亀.png", 50, 50).ToArgb());
        }

        [Fact]
        public void Turtle_横IsItsHorizontalPositionAnd縦ItsVerticalOne()
        {
            string output = Run(
                "ウィンドウを窓として作る\nキャンバスをキャンバス1として作る\n窓へキャンバス1を貼る\n" +
                "カメをカメ1として作る\nカメ1をキャンバス1へ表示する\nカメ1の位置を{20,80}とする\n" +
                "コンソールへカメ1の横&「,」&カメ1の縦を表示して改行する\n" +
                "カメ1の横を30とする\nカメ1の縦を40とする\nコンソールへカメ1の位置を表示して改行する\n窓を閉じる\n");

            Assert.StartsWith("20,80" + Environment.NewLine + "{30,40}" + Environment.NewLine, output);
        }

        [Fact]
        public void Turtle_FloodFillFillsTheSquareAndStopsAtItsSides()
        {
            string output = Run(Square + "カメ1の位置を{50,50}とする\nカメ1の色を「赤」とする\nカメ1へ塗る\n" +
                "キャンバス1を「塗.png」へ保存する\n窓を閉じる\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.Red.ToArgb(), PixelOf("塗.png", 50, 50).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), PixelOf("塗.png", 25, 75).ToArgb());
            Assert.Equal(Color.White.ToArgb(), PixelOf("塗.png", 10, 10).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), PixelOf("塗.png", 20, 50).ToArgb());
        }

        /// <summary>A black outline holds the fill, drawn by 図形描画 or by the turtle (the canvas starts transparent black, 0,0,0,0).</summary>
        [Theory]
        [InlineData("図形描画によってキャンバス1へ{20,20}から{80,80}まで「黒」で四角形を描く\n図形描画によってキャンバス1へ「赤」で{50,50}を塗りつぶす\n")]
        [InlineData("カメをカメ1として作る\nカメ1をキャンバス1へ表示する\nカメ1の色を「黒」とする\nカメ1の位置を{20,80}とする\n" +
            "4回繰り返す\n  カメ1を60だけ進める\n  カメ1が90だけ右へ回る\n繰り返し終わり\nカメ1へ{50,50}を「赤」で塗る\n")]
        public void FloodFill_StopsAtABlackOutline(string drawing)
        {
            string output = Run(
                "ウィンドウを窓として作る\nキャンバスをキャンバス1として作る\nキャンバス1の位置と大きさを{0,0,100,100}とする\n窓へキャンバス1を貼る\n" +
                drawing + "キャンバス1を「黒枠.png」へ保存する\n窓を閉じる\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.Red.ToArgb(), PixelOf("黒枠.png", 50, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), PixelOf("黒枠.png", 10, 10).ToArgb());
        }

        /// <summary>The font, if given, is a text as for a フォント property.</summary>
        [Theory]
        [InlineData("")]
        [InlineData("「MS UI Gothic,12」で")]
        public void Turtle_WritesTextInTheFontGivenOrThatOfItsPlace(string font)
        {
            string output = Run(Square + "カメ1の位置を{30,30}とする\nカメ1が「■」を" + font + "書く\n" +
                "キャンバス1を「字.png」へ保存する\n窓を閉じる\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            bool written = false;
            using (var picture = new Bitmap(Path.Combine(folder, "字.png")))
                for (int x = 30; x < 70; x++)
                    for (int y = 30; y < 70; y++)
                        written |= picture.GetPixel(x, y).ToArgb() == Color.Blue.ToArgb();
            Assert.True(written);
        }

        [Fact]
        public void Graphics_DrawsACircleFromItsStartPointToItsEndPoint()
        {
            string output = Run(
                "ウィンドウを窓として作る\n" +
                "キャンバスをキャンバス1として作る\n" +
                "キャンバス1の位置と大きさを{0,0,100,100}とする\n" +
                "窓へキャンバス1を貼る\n" +
                "図形描画によってキャンバス1へ{20,20}から{60,60}まで「赤」で円で塗りつぶす\n" +
                "キャンバス1を「円.png」へ保存する\n窓を閉じる\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.Red.ToArgb(), PixelOf("円.png", 40, 40).ToArgb());
            Assert.Equal(Color.White.ToArgb(), PixelOf("円.png", 70, 70).ToArgb());
        }

        [Fact]
        public void Graphics_DrawsARectangleOfTheSizeWrittenBeforeの()
        {
            // 四角形を描く's [助詞("の")] 大きさ (the line did not parse).
            string output = Run(
                "ウィンドウを窓として作る\nキャンバスをキャンバス1として作る\nキャンバス1の位置と大きさを{0,0,100,100}とする\n窓へキャンバス1を貼る\n" +
                "図形描画によってキャンバス1へ「赤」で{10,40}から{20,10}の四角形で塗りつぶす\n" +
                "キャンバス1を「大.png」へ保存する\n窓を閉じる\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.Red.ToArgb(), PixelOf("大.png", 28, 48).ToArgb());
            Assert.Equal(Color.White.ToArgb(), PixelOf("大.png", 32, 48).ToArgb());
        }

        [Fact]
        public void Graphics_DrawsAPointWrittenAsAnElementOfTheCanvas()
        {
            // 点を描く's PTarget: the canvas and the point of 「キャンバス1の{50,40}」 (the point was read as an index of the canvas: #130).
            string output = Run(
                "ウィンドウを窓として作る\nキャンバスをキャンバス1として作る\nキャンバス1の位置と大きさを{0,0,100,100}とする\n窓へキャンバス1を貼る\n" +
                "図形描画によってキャンバス1の{50,40}へ「赤」色で点を描く\n" +
                "キャンバス1を「点.png」へ保存する\n窓を閉じる\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.Red.ToArgb(), PixelOf("点.png", 50, 40).ToArgb());
        }

        [Fact]
        public void ScreenShot_TakesThePixelsOfTheScreenInTheRectangle()
        {
            // An X server of its own: no other test's window is on that screen.
            using (var desktop = new Landero.Tests.WinControl.Desktop(
                "ウィンドウを窓として作る\n" +
                "窓の背景色を「赤」とする\n" +
                "ボタンをボタン1として作る\nボタン1の位置と大きさを{56,86,100,20}とする\n窓へボタン1を貼る\n" +
                "窓を表示する\n" +
                // Text drawn on an ordinary control stays (a Refresh after drawing erased it).
                "図形描画によって「■■■■」をボタン1へ{0,0}から「青」色で書く\n" +
                // The window stands at 44,44 and is 292x273 big on this screen (no window manager).
                "絵は、スクリーンショットとして{100,100,100,50}を取り込んだもの\n" +
                "絵を「画面.png」へ保存する\n" +
                "コンソールへ「済」を表示して改行する\n"))
            {
                // The window stays open; the program ends when the test is done.
                desktop.WaitForOutput("済");
                using (var bitmap = new Bitmap(Path.Combine(desktop.Folder, "画面.png")))
                {
                    Assert.Equal(new Size(100, 50), bitmap.Size);
                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 25).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(5, 38).ToArgb());
                }
            }
        }

        [Fact]
        public void Pen_IsMadeFromAColourNameAsText()
        {
            Assert.StartsWith("緑", Run("Pは、筆(「緑」)\nコンソールへPの色を表示する\n"));
        }

        [Fact]
        public void Pen_TakesANewGradationBrush()
        {
            Assert.StartsWith("済", Run("グラデーションブラシを刷毛1として作る\nPは、筆(「緑」)\nPの刷毛は、刷毛1\nコンソールへ「済」を表示する\n"));
        }

        [Fact]
        public void Turtle_FloodFillTakesAPointAndAColorWrittenInTheCall()
        {
            // {50,50} goes to the Point parameter and 「赤」 to the Color one (a text and an array given where .NET values are asked).
            string output = Run(Square + "カメ1へ{50,50}を「赤」で塗る\n" +
                "キャンバス1を「塗2.png」へ保存する\n窓を閉じる\nコンソールへ「済」を表示する\n");

            Assert.StartsWith("済", output);
            Assert.Equal(Color.Red.ToArgb(), PixelOf("塗2.png", 50, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), PixelOf("塗2.png", 10, 10).ToArgb());
        }
    }
}
