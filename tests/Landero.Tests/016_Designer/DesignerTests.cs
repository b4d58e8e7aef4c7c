using System;
using System.IO;
using System.Text;
using Landero.Tests.Programs;
using Xunit;

namespace Landero.Tests.Designer
{
    /// <summary>The designer example (examples/LanderoDesigner: `mono bin/LanderoDesigner.exe x.rdr`).</summary>
    public class DesignerTests
    {
        [Fact]
        public void Example_OpensTheEditorAndTheWindowDesignerOnAScript()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-designer", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var script = Path.Combine(folder, "win.rdr");
            File.WriteAllText(script,
                "メイン画面を表示する\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  初期化する手順\n" +
                "    ボタン1というボタンを作る\n" +
                "    ボタン1の内容を「押して」とする\n" +
                "  終わり\n" +
                "終わり\n", new UTF8Encoding(false));
            string windows = ProgramWindow.Shows("LanderoDesigner.exe", "\"" + script + "\"", "Landero - win.rdr", out string output);
            Assert.NotNull(windows);
            // WindowDesigner tells of a design it could not load in a box of this title.
            Assert.DoesNotContain("\"ウィンドウの設計\"", windows);
        }
    }
}
