/*
 * Starts a script program: it takes the source from the command line or a file dialog, parses it,
 * sets up a ScriptEngine, optionally attaches a pipe debugger, and runs it. There are three
 * argument layouts. A multi-file mode is selected by table entry 0. A single-file mode takes an
 * optional debug flag plus a pipe name. A bare run with no arguments asks for a file. Failures
 * while parsing or running, and exceptions that reach the AppDomain unhandled, are shown in
 * message boxes built from StringTable entries.
 */
using Landero;
using Landero.Debugger;
using Landero.Parser;
using Landero.TypeModel;
using Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Launcher
{
    internal static class Program
    {
        /// <summary>
        /// Assigned in Main before the unhandled-exception handler is registered, so
        /// OnUnhandledException can read ProgramTitle from it.
        /// </summary>
        static ScriptEngine app;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            RuntimeHelper.InitApp();

            string[] appArgs;
            bool debugMode = false;

            ScriptParser sp = new ScriptParser(true);
            LanderoFile pf;

            // Multi-file mode needs at least three arguments, with the first equal to entry 0.
            // Arguments equal to entry 1 are dropped and switch collection to script arguments.
            // For example {X, a, b, Y, c}, with X as entry 0 and Y as entry 1, gives files {a, b}
            // and script args {c}.
            if (args.Length > 2 && args[0] == StringTable.GetString0())
            {
                int i = 1;
                List<string> fileList = new List<string>();
                List<string> argList = new List<string>();
                List<string> current = fileList;
                for (; i < args.Length; i++)
                {
                    if (args[i] == StringTable.GetString1())
                    {
                        current = argList;
                    }
                    else
                    {
                        current.Add(args[i]);
                    }
                }
                SourceUnit unit = SourceUnit.Load(fileList.ToArray(), sp);
                appArgs = argList.ToArray();
                // Only the first loaded unit's file is run. With no units pf stays null, and Main
                // returns after the engine is set up.
                pf = unit.List.Count > 0 ? unit.List[0].LanderoFile : null;
            }
            else
            {
                string srcFile;

                // With no arguments the script receives the empty args array, and cancelling the
                // dialog exits before anything is parsed.
                if (args.Length == 0)
                {
                    appArgs = args;
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.Filter = StringTable.GetString2();
                    dlg.Title = StringTable.GetString3();
                    dlg.InitialDirectory = Application.StartupPath;
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    srcFile = dlg.FileName;
                }
                else if (args.Length > 1)
                {
                    srcFile = args[0];
                    int nextIndex = 1;
                    // Debug mode needs a second argument equal to entry 4 and a third argument,
                    // which is later passed to GetRemoteDebugger. Script arguments then start at
                    // index 3, so {f, D, p, x} gives {x}. Without the flag, {f, x, y} gives {x,
                    // y}.
                    if (args.Length > 2 && args[1] == StringTable.GetString4())
                    {
                        debugMode = true;
                        nextIndex += 2;
                    }
                    appArgs = new string[args.Length - nextIndex];
                    Array.Copy(args, nextIndex, appArgs, 0, appArgs.Length);
                }
                else
                {
                    srcFile = args[0];
                    // With exactly one argument the script gets null rather than an empty array.
                    appArgs = null;
                }

                // When a file named by the source path plus entry 5 exists, the user must confirm.
                // Button2, which is No, is the default.
                if (File.Exists(srcFile + StringTable.GetString5()))
                {
                    if (MessageBox.Show(StringTable.GetString6() + srcFile, Path.GetFullPath(srcFile), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return;
                    }
                }

                // Only TypeLoadException is caught here. Any other exception from parsing leaves
                // Main.
                try
                {
                    pf = sp.ParseFrom(srcFile);
                }
                catch (TypeLoadException err)
                {
                    MessageBox.Show(StringTable.GetString7() + err.Message, Path.GetFileNameWithoutExtension(Application.ExecutablePath), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            // Both static names are set before the engine is constructed.
            ScriptEngine.SetMessageNotifierName(StringTable.GetString8());
            ScriptEngine.SetEngineEnvironmentName(StringTable.GetString9());
            app = new ScriptEngine();
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            app.SetDreamer();
            app.ApplicationArguments = appArgs;
            if (debugMode)
            {
                // args[2] is only read in debug mode, which is set only when args has more than
                // two entries.
                PipeRemoteDebugger remote = PipeRemoteDebugger.GetRemoteDebugger(args[2]);
                app.SetDebugHost(remote);
                // What the script prints goes to the peer through the printer made for it.
                Console.SetOut(new MessagePrinterWriter(new GeneratedDebuggerHelper(remote)));
            }
            if (pf == null) return;
            try
            {
                PluginManager plugins = null;
                // Run receives a null plugin manager.
                app.Run(pf, plugins);
            }
            catch (Exception e)
            {
                // Exceptions from Run are shown with the entry 10 prefix under the program title.
                string msg = RuntimeHelper.GetExceptionMessage(e);
                MessageBox.Show(StringTable.GetString10() + msg, app.ProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Reports exceptions that reach the AppDomain unhandled, in the same format as the catch
        /// in Main.
        /// </summary>
        static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string msg = RuntimeHelper.GetExceptionMessage((Exception)e.ExceptionObject);
            MessageBox.Show(StringTable.GetString10() + msg, app.ProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}
