using System;
using System.IO;
using System.Windows.Forms;
using Landero;
using Landero.Designer;
using Landero.Parser;

namespace LanderoDesigner
{
    /// <summary>
    /// Opens a window with the code editor on a script and the window designer on the script's
    /// first construct (a window): LanderoDesigner.exe script.rdr
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            RuntimeHelper.InitApp();
            string path = Path.GetFullPath(args[0]);
            var file = new ScriptParser().ParseFrom(path);
            var form = new Form { Text = "Landero - " + Path.GetFileName(path), Width = 1100, Height = 650 };
            var editor = new CodeEditBox { Dock = DockStyle.Left, Width = 420 };
            var code = new RTFCodeBuilder(editor.Font, editor.ForeColor);
            new ScriptCodeWriter().Write(file, File.ReadAllText(path), code);
            editor.Rtf = code.ToString();
            var properties = new PropertyParts { Dock = DockStyle.Right, Width = 240 };
            var designer = new WindowDesigner { Dock = DockStyle.Fill };
            form.Controls.Add(designer);
            form.Controls.Add(properties);
            form.Controls.Add(editor);
            form.Shown += delegate
            {
                var construct = file.GetConstructs()[0];
                designer.Initialize(construct, properties, new VSToolBox());
                designer.InputCode(construct);
            };
            Application.Run(form);
        }
    }
}
