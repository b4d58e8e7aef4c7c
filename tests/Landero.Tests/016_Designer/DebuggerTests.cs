using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Landero.Debugger;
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
            public BreakResult Error(string message, int errorNumber) { return BreakResult.Continue; }
        }

        [Fact]
        public void Launcher_WithTheDebugFlag_RunsTheScriptAndTellsThePipesPeerItFinished()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-debugger", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var script = Path.Combine(folder, "debug.rdr");
            File.WriteAllText(script, "数は、10\n数を20とする\nコンソールへ数を表示する\n", new UTF8Encoding(false));
            // The flag is the Launcher's own (its string table decodes it at run time).
            var launcher = Path.Combine(LauncherProcess.Root, "bin", "Launcher.exe");
            var flag = (string)Assembly.LoadFrom(launcher).GetType("Resources.StringTable")
                .GetMethod("GetString4", BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
            var pipe = "landero-" + Guid.NewGuid().ToString("N");
            var observer = new Observer();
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
                Assert.StartsWith("20", output.Result);
            }
            Assert.True(observer.Finished.WaitOne(5000), observer.Seen.ToString());
        }
    }
}
