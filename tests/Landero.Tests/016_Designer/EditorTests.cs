using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Landero.Designer;
using Landero.Model;
using Landero.Parser;
using Xunit;

namespace Landero.Tests.Designer
{
    /// <summary>The code editor (CodeEditBox) and the window designer (WindowDesigner + CodeGenerator) in-process, under the tests' X display.</summary>
    public class EditorTests
    {
        static void Pump()
        {
            for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        // Mono's RichTextBox writes non-ASCII text into its RTF as \'XXXX and reads it back wrong,
        // so the undo snapshots (RTF) only keep ASCII text whole there.
        [Fact]
        public void CodeEditBox_UndoesAndRedoesAnEdit()
        {
            using (var form = new Form())
            {
                var box = new CodeEditBox { Dock = DockStyle.Fill };
                form.Controls.Add(box);
                form.Show();
                box.Text = "a = 10\nb = 2\n";
                box.Select(0, 6);
                box.SelectedText = "a = 20";
                Assert.True(box.CanUndo);
                box.Undo();
                Assert.StartsWith("a = 10", box.Text);
                Assert.True(box.CanRedo);
                box.Redo();
                Assert.StartsWith("a = 20", box.Text);
            }
        }

        [Fact]
        public void CodeEditBox_SetComment_TogglesTheLinesMark()
        {
            using (var form = new Form())
            {
                var box = new CodeEditBox { Dock = DockStyle.Fill };
                form.Controls.Add(box);
                form.Show();
                box.Text = "a = 10\nb = 2\n";
                box.Select(0, 6);
                box.SetComment();
                Assert.StartsWith(box.CommentType + "a = 10", box.Text);
                box.Select(0, box.Text.IndexOf('\n'));
                box.SetComment();
                Assert.StartsWith("a = 10", box.Text);
            }
        }

        static Control Find(Control parent, string siteName)
        {
            foreach (Control child in parent.Controls)
            {
                if (child.Site != null && child.Site.Name == siteName) return child;
                var found = Find(child, siteName);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void WindowDesigner_ShowsTheScriptsWindow_AndAMovedControlChangesTheGeneratedCode()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-designer", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var script = Path.Combine(folder, "win.rdr");
            File.WriteAllText(script,
                "メイン画面を表示する\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  初期化する手順\n" +
                "    これのタイトルを「設計の窓」に変える\n" +
                "  終わり\n" +
                "終わり\n", new UTF8Encoding(false));
            RuntimeHelper.InitApp();
            var construct = new ScriptParser().ParseFrom(script).GetConstructs()[0];
            using (var form = new Form { Width = 900, Height = 600 })
            {
                var properties = new PropertyParts { Dock = DockStyle.Right };
                var designer = new WindowDesigner { Dock = DockStyle.Fill };
                form.Controls.Add(designer);
                form.Controls.Add(properties);
                form.Show();
                designer.Initialize(construct, properties, new VSToolBox());
                designer.InputCode(construct);
                Pump();
                Assert.True(designer.IsInitialized);
                var window = Find(designer, "メイン画面");
                Assert.NotNull(window);

                // A button placed on the window (as from the toolbox) and moved.
                var host = (IDesignerHost)window.Site.GetService(typeof(IDesignerHost));
                var button = (Control)host.CreateComponent(typeof(Landero.WinControl.ボタン), "ボタン2");
                window.Controls.Add(button);
                TypeDescriptor.GetProperties(button)["Location"].SetValue(button, new Point(50, 70));
                Assert.True(designer.OutputCode());
                construct.Procedures.TryGetProcedure("初期化する", out Procedure procedure);
                string code = new ScriptGenerator().GenerateString(procedure.Statements);
                // The title the script's 初期化する gave comes back: the design was built by running it.
                Assert.Contains("「設計の窓」", code);
                Assert.Contains("ボタン2というボタンを作る", code);
                Assert.Contains("50,70", code);
            }
        }
    }
}
