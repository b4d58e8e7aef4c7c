using System;
using System.Windows.Forms;
using Landero.Designer;
using Xunit;

namespace Landero.Tests.Designer
{
    /// <summary>The code editor (CodeEditBox) in-process, under the tests' X display.</summary>
    public class EditorTests
    {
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
    }
}
