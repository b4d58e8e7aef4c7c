using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Landero.Debugger;
using Landero.Parser;
using Landero.Tests.Core;
using Xunit;

namespace Landero.Tests.Designer
{
    /// <summary>The Launcher's debug-flag form (`Launcher.exe x.rdr FLAG pipe`) against a PipeRemoteDebugger peer.</summary>
    public class DebuggerTests
    {
        class Observer : ILanderoDebugger
        {
            internal readonly StringBuilder Seen = new StringBuilder();
            internal readonly ManualResetEvent Finished = new ManualResetEvent(false);
            public void Write(string message) { Seen.Append(message); }
            public void WriteLine(string message) { Seen.AppendLine(message); }
            public bool Break(BreakRange codeRange) { Seen.AppendLine("break " + codeRange.LineNo); return false; }
            public void SetScope(InspectorScope scope) { }
            public void Finish() { Seen.AppendLine("finish"); Finished.Set(); }
            public void UpdateStatus() { }
            public BreakResult Error(string message, int errorNumber) { Seen.AppendLine("error " + message); return BreakResult.Continue; }
        }

        // What the script prints goes to the peer (Write commands), not to the console.
        [Fact]
        public void Launcher_WithTheDebugFlag_SendsTheScriptsOutputToThePipesPeerAndTellsItFinished()
        {
            var observer = new Observer();
            string output = RunLauncher("数は、10\n数を20とする\nコンソールへ数を表示する\nコンソールへ「です」を表示して改行する\n", observer);
            Assert.True(observer.Finished.WaitOne(5000), observer.Seen.ToString());
            Assert.Equal("20です" + Environment.NewLine + "finish" + Environment.NewLine, observer.Seen.ToString());
            Assert.Equal("", output);
        }

        // A run-time error goes to the peer (Error command); its answer (Continue, the ReturnValue command) lets the script go on.
        [Fact]
        public void Launcher_WithTheDebugFlag_ReportsARunTimeErrorToThePeerAndGoesOnAsItAnswers()
        {
            var observer = new Observer();
            RunLauncher("Aを1とする\nBを1÷0とする\nコンソールへ「続き」を表示して改行する\n", observer);
            Assert.True(observer.Finished.WaitOne(5000), observer.Seen.ToString());
            Assert.Contains("error " + new DivideByZeroException().Message, observer.Seen.ToString());
            Assert.Contains("続き", observer.Seen.ToString());
        }

        /// <summary>Starts the peer's pipe server, then `Launcher.exe x.rdr FLAG pipe`; gives the script's output.</summary>
        static string RunLauncher(string scriptText, Observer observer)
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-debugger", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var script = Path.Combine(folder, "debug.rdr");
            File.WriteAllText(script, scriptText, new UTF8Encoding(false));
            // The flag is the Launcher's own (its string table decodes it at run time).
            var launcher = Path.Combine(LauncherProcess.Root, "bin", "Launcher.exe");
            var flag = (string)Assembly.LoadFrom(launcher).GetType("Resources.StringTable")
                .GetMethod("GetString4", BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
            var pipe = "landero-" + Guid.NewGuid().ToString("N");
            new PipeRemoteDebugger().StartServer(pipe, observer);

            var info = new ProcessStartInfo("mono", "\"" + launcher + "\" \"" + script + "\" " + flag + " " + pipe)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                WorkingDirectory = folder,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                Assert.True(process.WaitForExit(30000));
                return output.Result;
            }
        }
    }

    /// <summary>The in-process form an editor drives: the engine's DebuggerHost (breakpoints, step modes) and its Pause/Resume.</summary>
    [Collection("Core")]
    public class DebuggerHostTests
    {
        class Editor : ILanderoDebugger
        {
            internal readonly List<int> Breaks = new List<int>();
            internal readonly AutoResetEvent BreakSeen = new AutoResetEvent(false);
            internal readonly ManualResetEvent Finished = new ManualResetEvent(false);
            internal InspectorScope Scope;
            public void Write(string message) { }
            public void WriteLine(string message) { }
            public bool Break(BreakRange codeRange) { Breaks.Add(codeRange.LineNo); BreakSeen.Set(); return true; }
            public void SetScope(InspectorScope scope) { Scope = scope; }
            public void Finish() { Finished.Set(); }
            public void UpdateStatus() { }
            public BreakResult Error(string message, int errorNumber) { return BreakResult.Continue; }
        }

        [Fact]
        public void Engine_StopsAtABreakpointShowsTheScopesVariablesStepsOverAndRunsToTheEnd()
        {
            var editor = new Editor();
            string output = Debug("数は、10\n数を20とする\nコンソールへ数を表示する\n", 2, editor, (engine, host) =>
            {
                WaitForPause(engine, editor);
                Assert.Equal(new[] { 2 }, editor.Breaks);
                Assert.Equal("10", ValueOf(editor.Scope, "数"));

                host.DebugMode = DebugModes.StepOver;
                engine.Resume();
                WaitForPause(engine, editor);
                Assert.Equal(new[] { 2, 3 }, editor.Breaks);
                Assert.Equal("20", ValueOf(editor.Scope, "数"));

                host.DebugMode = DebugModes.None;
                engine.Resume();
            });
            Assert.Equal(new[] { 2, 3 }, editor.Breaks);
            Assert.Equal(new[] { "20" }, CoreScripts.Lines(output));
        }

        // Step out passes the procedure's remaining statements (same depth) and breaks first in its caller.
        [Fact]
        public void StepOut_BreaksOnlyOnceTheCallHasReturned()
        {
            var editor = new Editor();
            string output = Debug("数を1とする\n足す\nコンソールへ数を表示する\n\n足す手順\n  数を数+1とする\n  数を数+1とする\n終わり\n", 6, editor, (engine, host) =>
            {
                WaitForPause(engine, editor);
                host.DebugMode = DebugModes.StepOut;
                engine.Resume();
                WaitForPause(engine, editor);
                Assert.Equal(new[] { 6, 3 }, editor.Breaks);
                Assert.Equal("3", ValueOf(editor.Scope, "数"));
                host.DebugMode = DebugModes.None;
                engine.Resume();
            });
            Assert.Equal(new[] { "3" }, CoreScripts.Lines(output));
        }

        // At a breakpoint in a procedure the editor reads the parameter and evaluates an expression over it.
        [Fact]
        public void Breakpoint_InAProcedureShowsItsParameterAndEvaluatesAnExpression()
        {
            var editor = new Editor();
            string output = Debug("結果は、5を倍にしたもの\nコンソールへ結果を表示する\n\n【X】を倍にする手順\n  X×2を返す\n終わり\n", 5, editor, (engine, host) =>
            {
                WaitForPause(engine, editor);
                Assert.Equal("5", ValueOf(editor.Scope, "X"));
                Assert.Equal("10", editor.Scope.Eval("X×2"));
                host.DebugMode = DebugModes.None;
                engine.Resume();
            });
            Assert.Equal(new[] { "10" }, CoreScripts.Lines(output));
        }

        // A breakpoint stops the run whatever step was asked before it: after StepOut in the main code, and inside a procedure StepOver
        // calls (both passed it: the breakpoints were looked at only with no step asked).
        [Fact]
        public void Breakpoint_StopsTheRunAfterAStepOutOrAStepOver()
        {
            var editor = new Editor();
            string output = Debug("数を1とする\n足す\n足す\nコンソールへ数を表示する\n\n足す手順\n  数を数+1とする\n終わり\n", 2, editor, (engine, host) =>
            {
                host.BreakPoints.Add(new BreakPoint(host.BreakPoints[0].FullPath, 7));
                WaitForPause(engine, editor);
                foreach (var mode in new[] { DebugModes.StepOut, DebugModes.StepOver, DebugModes.StepOver })
                {
                    host.DebugMode = mode;
                    engine.Resume();
                    WaitForPause(engine, editor);
                }
                Assert.Equal(new[] { 2, 7, 3, 7 }, editor.Breaks);
                host.DebugMode = DebugModes.None;
                engine.Resume();
            });
            Assert.Equal(new[] { "3" }, CoreScripts.Lines(output));
        }

        // At a break, Eval reads an element in the forms a script reads it (these gave nothing).
        [Fact]
        public void Eval_ReadsAnElementAsTheScriptDoes()
        {
            var editor = new Editor();
            Debug("在庫は、{12,0,7}\n番は、3\nコンソールへ在庫(番)を表示する\n", 3, editor, (engine, host) =>
            {
                WaitForPause(engine, editor);
                Assert.Equal(new[] { "12", "7", "0", "12" }, Array.ConvertAll(new[] { "在庫(1)", "在庫(番)", "在庫の2", "在庫の1番目" }, editor.Scope.Eval));
                host.DebugMode = DebugModes.None;
                engine.Resume();
            });
        }

        /// <summary>
        /// Sets the engine up as the Launcher's Main does, with the editor's debugger in place of the pipe and a breakpoint
        /// on the line; runs the script on its own thread while drive acts as the editor; gives the console output.
        /// </summary>
        static string Debug(string scriptText, int line, Editor editor, Action<ScriptEngine, DebuggerHost> drive)
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-debugger", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var script = Path.Combine(folder, "debug.rdr");
            File.WriteAllText(script, scriptText, new UTF8Encoding(false));

            RuntimeHelper.InitApp();
            var file = new ScriptParser(true).ParseFrom(script);
            ScriptEngine.SetMessageNotifierName(CoreScripts.LauncherString(8));
            ScriptEngine.SetEngineEnvironmentName(CoreScripts.LauncherString(9));
            var engine = new ScriptEngine();
            engine.SetDreamer();
            engine.SetDebugHost(editor);
            DebuggerHost host = engine.GetSerivce<DebuggerHostService>().DebuggerHost;
            host.BreakPoints = new BreakPointCollection { new BreakPoint(file.FullPath, line) };

            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            var run = new Thread(() => engine.Run(file, null));
            try
            {
                run.SetApartmentState(ApartmentState.STA);
                run.Start();
                drive(engine, host);
                Assert.True(editor.Finished.WaitOne(10000), "no finish");
                Assert.True(run.Join(10000));
            }
            finally
            {
                engine.Stop();
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>Waits for a Break and for the engine to pause there (DebuggerHost pauses it once Break has returned).</summary>
        static void WaitForPause(ScriptEngine engine, Editor editor)
        {
            Assert.True(editor.BreakSeen.WaitOne(10000), "no break");
            var waited = Stopwatch.StartNew();
            while (engine.EngineStatus != EngineState.Pause)
            {
                Assert.True(waited.ElapsedMilliseconds < 10000, "not paused");
                Thread.Sleep(10);
            }
        }

        static string ValueOf(InspectorScope scope, string name)
        {
            foreach (var variable in scope.GetVariableList())
            {
                if (variable.Name == name)
                {
                    return scope.GetVariableValue(variable).ToString();
                }
            }
            return "(" + name + " not in scope)";
        }
    }
}
