using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Landero.Tests.PGraphics
{
    /// <summary>Image effects and the canvas of Landero.PGraphics, run from scripts by the Launcher; the saved pictures are checked.</summary>
    public class PGraphicsScriptTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public PGraphicsScriptTests()
        {
            Directory.CreateDirectory(folder);
        }

        string Run(string script)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            return LauncherProcess.RunFile(path);
        }

        Color PixelOf(string name, int x, int y)
        {
            using (var bitmap = new Bitmap(Path.Combine(folder, name)))
            {
                return bitmap.GetPixel(x, y);
            }
        }

        [Fact(Skip = "waits on Core: a file name does not convert to a picture (ConvertTo<Bitmap>(\"x.png\") is null, requests-core-lib)")]
        public void Negative_TurnsRedIntoCyan()
        {
            using (var red = new Bitmap(4, 4))
            {
                using (var g = Graphics.FromImage(red)) g.Clear(Color.Red);
                red.Save(Path.Combine(folder, "赤.png"));
            }

            string output = Run("絵は、画像効果として「赤.png」をネガポジ反転したもの\n絵を「結果.png」へ保存する\nコンソールへ「済」を表示する\n");

            Assert.Equal("済", output.Trim());
            Assert.Equal(Color.FromArgb(255, 0, 255, 255).ToArgb(), PixelOf("結果.png", 2, 2).ToArgb());
        }

        [Fact(Skip = "waits on Core: controls' shared members (ウィンドウ部品, patch in requests-core-lib); 「キャンバス1へ四角形を描く」 picks 描く(Image); 「赤」 does not convert to a Color")]
        public void Canvas_SavesARectangleWhereTheScriptPutIt()
        {
            string output = Run(
                "ウィンドウを窓として作る\n" +
                "キャンバスをキャンバス1として作る\n" +
                "キャンバス1の位置と大きさを{0,0,40,40}とする\n" +
                "窓へキャンバス1を貼る\n" +
                "四角は、キャンバス1へ四角形を描いたもの\n" +
                "四角の位置と大きさを{10,10,20,10}とする\n" +
                "四角の背景色を「赤」とする\n" +
                "キャンバス1を「図.png」へ保存する\n" +
                "コンソールへ「済」を表示する\n");

            Assert.Equal("済", output.Trim());
            Assert.Equal(Color.Red.ToArgb(), PixelOf("図.png", 20, 15).ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), PixelOf("図.png", 5, 5).ToArgb());
        }
    }
}
