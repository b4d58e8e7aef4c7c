using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Landero.Designer;
using Landero.Parser;
using Xunit;

namespace Landero.Tests.Designer
{
    /// <summary>The code editor (CodeEditBox) in-process, under the tests' X display; Mono's WinForms is not
    /// safe beside other tests' threads, so these run in the serial collection.</summary>
    [Collection("Core")]
    public class EditorTests
    {
        // Mono's RichTextBox writes non-ASCII text into its RTF as \'XXXX and reads it back wrong,
        // so the undo snapshots (RTF) only keep ASCII text whole there.
        [Fact]
        public void CodeEditBox_UndoesAndRedoesAnEdit()
        {
            OnTheFirstLine(box =>
            {
                box.SelectedText = "a = 20";
                Assert.True(box.CanUndo);
                box.Undo();
                Assert.StartsWith("a = 10", box.Text);
                Assert.True(box.CanRedo);
                box.Redo();
                Assert.StartsWith("a = 20", box.Text);
            });
        }

        [Fact]
        public void CodeEditBox_SetComment_TogglesTheLinesMark()
        {
            OnTheFirstLine(box =>
            {
                box.SetComment();
                Assert.StartsWith(box.CommentType + "a = 10", box.Text);
                box.Select(0, box.Text.IndexOf('\n'));
                box.SetComment();
                Assert.StartsWith("a = 10", box.Text);
            });
        }

        [Fact]
        public void CodeEditBox_SetComment_UncommentsLinesAndKeepsALineWithoutAMark()
        {
            OnTheFirstLine(box =>
            {
                box.Text = box.CommentType + "a = 10\nb = 2\n";
                box.Select(0, box.Text.Length - 1);
                box.SetComment();
                Assert.StartsWith("a = 10\nb = 2", box.Text.Replace("\r", ""));
            });
        }

        /// <summary>An editor in a shown window holding two lines, the first selected.</summary>
        static void OnTheFirstLine(Action<CodeEditBox> use)
        {
            using (var form = new Form())
            {
                var box = new CodeEditBox { Dock = DockStyle.Fill };
                form.Controls.Add(box);
                form.Show();
                box.Text = "a = 10\nb = 2\n";
                box.Select(0, 6);
                use(box);
            }
        }

        // The example's editor: the parsed script's tokens coloured by RTFCodeBuilder. Mono's RTF reader gives a run of
        // \uN characters the colour current where the run ends, so the colours are checked in the RTF.
        [Fact]
        public void ScriptCodeWriter_ColoursTheScriptsTokensInTheEditor()
        {
            const string script = "数は、10\nボタン1の内容を「押して」とする\n";
            var path = Path.Combine(Path.GetTempPath(), "landero-editor-" + Guid.NewGuid().ToString("N") + ".rdr");
            File.WriteAllText(path, script, new UTF8Encoding(false));
            RuntimeHelper.InitApp();
            var file = new ScriptParser().ParseFrom(path);
            using (var form = new Form())
            {
                var box = new CodeEditBox { Dock = DockStyle.Fill };
                form.Controls.Add(box);
                form.Show();
                var code = new RTFCodeBuilder(box.Font, box.ForeColor);
                new ScriptCodeWriter().Write(file, script, code);
                string rtf = code.ToString();
                box.Rtf = rtf;
                Assert.StartsWith(script, box.Text.Replace("\r", ""));
                var colours = Regex.Match(rtf, @"\\colortbl ;([^}]*)}").Groups[1].Value.Split(';');
                Func<Color, int> index = c => Array.IndexOf(colours, @"\red" + c.R + @"\green" + c.G + @"\blue" + c.B) + 1;
                Func<string, string> escaped = t => string.Concat(t.Select(ch => ch > 0xff ? @"\u" + (int)ch + "?" : ch.ToString()));
                Assert.Matches(@"\\cf" + index(Color.MediumBlue) + @"(\\[a-z]+0?)*" + Regex.Escape(escaped("とする")), rtf);
                Assert.Matches(@"\\cf" + index(Color.DarkRed) + @"(\\[a-z]+0?)*" + Regex.Escape(escaped("「押して」")), rtf);
            }
        }
    }
}
