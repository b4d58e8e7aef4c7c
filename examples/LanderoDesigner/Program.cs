using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Landero;
using Landero.Designer;
using Landero.Model;
using Landero.Parser;
using Landero.WinControl;

namespace LanderoDesigner
{
    /// <summary>
    /// Opens a window with the code editor on a script and the window designer on the script's
    /// first construct (a window), with the toolbox of its parts: LanderoDesigner.exe script.rdr. Ctrl+S writes the design back
    /// into the script (its 初期化する procedure, and the はじめ that calls it when the designer made both).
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
            // The parsed file's ranges point into this text; each save writes the design into it.
            string source = File.ReadAllText(path);
            var form = new Form { Text = "Landero - " + Path.GetFileName(path), Width = 1230, Height = 650 };
            var editor = new CodeEditBox { Dock = DockStyle.Left, Width = 420 };
            var code = new RTFCodeBuilder(editor.Font, editor.ForeColor);
            new ScriptCodeWriter().Write(file, source, code);
            editor.Rtf = code.ToString();
            var properties = new PropertyParts { Dock = DockStyle.Right, Width = 240 };
            var designer = new WindowDesigner { Dock = DockStyle.Fill };
            // The toolbox beside the designer: one tool for each part of Landero.WinControl a window's 初期化する can make
            // (a control a script may name), the parts most windows use first.
            var toolbox = new VSToolBox { Dock = DockStyle.Left, Width = 130 };
            var common = new[] { typeof(ボタン), typeof(ラベル), typeof(テキスト), typeof(チェックボックス), typeof(リストボックス) };
            foreach (var type in common.Concat(typeof(ボタン).Assembly.GetExportedTypes().Where(type => !type.IsAbstract && typeof(ILanderoClass).IsAssignableFrom(type)
                && typeof(Control).IsAssignableFrom(type) && !typeof(Form).IsAssignableFrom(type) && !typeof(ToolStripDropDown).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null && !type.IsDefined(typeof(非表示Attribute), false)).Except(common)))
            {
                toolbox.AddToolboxItem(new System.Drawing.Design.ToolboxItem(type));
            }
            form.Controls.Add(designer);
            form.Controls.Add(toolbox);
            form.Controls.Add(properties);
            form.Controls.Add(editor);
            var construct = file.GetConstructs()[0];
            // Where the construct and the procedures the designer writes stand in the text, before it writes them.
            Procedure initialize;
            construct.Procedures.TryGetProcedure("初期化する", out initialize);
            CodeRange constructRange = construct.Range, entryRange = construct.EntryCode?.Range, initializeRange = initialize?.Range;
            form.Shown += delegate
            {
                designer.Initialize(construct, properties, toolbox);
                designer.InputCode(construct);
            };
            form.KeyPreview = true;
            form.KeyDown += (sender, e) =>
            {
                if (e.Control && e.KeyCode == Keys.S && designer.OutputCode())
                {
                    File.WriteAllText(path, WithDesign(source, construct, constructRange, entryRange, initializeRange));
                }
            };
            Application.Run(form);
        }

        /// <summary>
        /// The script with the code the designer wrote: the lines after the heading of 初期化する (its range when the
        /// script was read) are its statements now; without one, the はじめ and 初期化する the designer made go before the
        /// construct's 終わり (a はじめ the script had is rewritten in its place).
        /// </summary>
        static string WithDesign(string source, Construct construct, CodeRange constructRange, CodeRange entryRange, CodeRange initializeRange)
        {
            Procedure initialize;
            construct.Procedures.TryGetProcedure("初期化する", out initialize);
            var edits = new SortedDictionary<int, KeyValuePair<int, string>>();
            if (initializeRange != null)
            {
                edits[initializeRange.Start.Index] = new KeyValuePair<int, string>(initializeRange.Length, initialize.Statements.ToString());
            }
            else
            {
                string added = "";
                if (entryRange != null)
                {
                    edits[entryRange.Start.Index] = new KeyValuePair<int, string>(entryRange.Length, construct.EntryCode.Statements.ToString());
                }
                else
                {
                    added += "  はじめ手順" + construct.EntryCode.Statements + "\n";
                }
                added += "  初期化する手順" + initialize.Statements + "\n";
                edits[constructRange.Start.Index + constructRange.Length] = new KeyValuePair<int, string>(0, added);
            }
            string text = source;
            // From the last place to the first, so the earlier places stay where they were.
            foreach (var edit in edits.Reverse())
            {
                text = text.Substring(0, edit.Key) + edit.Value.Value + text.Substring(edit.Key + edit.Value.Key);
            }
            return text;
        }
    }
}
