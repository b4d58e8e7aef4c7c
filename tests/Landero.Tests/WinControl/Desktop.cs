using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Landero.Tests.WinControl
{
    /// <summary>Window tests start X servers and send keys; they run one at a time.</summary>
    [CollectionDefinition("Desktop", DisableParallelization = true)]
    public class DesktopCollection
    {
    }

    /// <summary>
    /// Runs a script with bin/Launcher.exe on an X server of its own (Xvfb) and works its windows with xdotool,
    /// as a person at the screen would: keys go to the focused window.
    /// </summary>
    public sealed class Desktop : IDisposable
    {
        readonly Process server;
        readonly Process launcher;
        readonly StringBuilder output = new StringBuilder();
        readonly StringBuilder errors = new StringBuilder();
        readonly string display;

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        /// <summary>Runs the script with the program (bin/Launcher.exe, or the path of another program, e.g. a compiled script).</summary>
        public Desktop(string script, string program = "Launcher.exe")
        {
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, "script.rdr");
            File.WriteAllText(path, script, new UTF8Encoding(false));

            server = StartServer("800x600x24", out display);

            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(LauncherProcess.Root, "bin", program) + "\" \"" + path + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
                WorkingDirectory = Folder,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["DISPLAY"] = display;
            // A home of its own: Mono's file dialogs open in the folder ~/.mono/mwf_config remembers, and one an earlier
            // dialog left there (Desktop://, i.e. ~/Desktop, which CI lacks) refuses a typed path with a message box.
            info.EnvironmentVariables["HOME"] = Folder;
            string fonts = Path.Combine(LauncherProcess.Root, ".ci", "fonts.conf");
            if (File.Exists(fonts)) info.EnvironmentVariables["FONTCONFIG_FILE"] = fonts;
            launcher = new Process { StartInfo = info };
            launcher.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            launcher.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };
            launcher.Start();
            launcher.BeginOutputReadLine();
            launcher.BeginErrorReadLine();
        }

        /// <summary>
        /// Starts an Xvfb of the given screen and gives its display once a client can open it;
        /// a server that ends before it has a display (a CI run once saw one) is started again.
        /// -noreset: the probe is the first client, and a server that resets when it leaves refuses the next one for a moment.
        /// </summary>
        public static Process StartServer(string screen, out string display)
        {
            for (int attempt = 1; ; attempt++)
            {
                // -displayfd writes the number of the display the server took.
                var server = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 " + screen + " -nolisten tcp -noreset")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                });
                display = ":" + server.StandardOutput.ReadLine();
                for (int i = 0; i < 20 && !server.HasExited; i++)
                {
                    var info = new ProcessStartInfo("xdpyinfo") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                    info.EnvironmentVariables["DISPLAY"] = display;
                    using (var probe = Process.Start(info))
                    {
                        probe.StandardOutput.ReadToEnd();
                        probe.WaitForExit();
                        if (probe.ExitCode == 0) return server;
                    }
                    Thread.Sleep(250);
                }
                if (!server.HasExited) server.Kill();
                server.Dispose();
                if (attempt == 3) throw new InvalidOperationException("Xvfb gave no display that opens");
            }
        }

        /// <summary>Waits (40 s at most) until the program shows a window and its windows stay the same for a second.</summary>
        public void WaitForWindow()
        {
            string last = "";
            for (int i = 0; i < 30; i++)
            {
                string shown = Xdo("search", "--onlyvisible", "--name", ".").Trim();
                if (shown.Length > 0 && shown == last)
                {
                    Thread.Sleep(500);
                    return;
                }
                last = shown;
                Assert.False(launcher.HasExited, "the program ended without a window: " + Everything);
                Thread.Sleep(1000);
            }
            throw new TimeoutException("no window: " + Everything);
        }

        /// <summary>The shown windows, the controls in them too (each is an X window named by its text), as "text WIDTHxHEIGHT".</summary>
        public string[] Windows()
        {
            var ids = Xdo("search", "--onlyvisible", "--name", ".").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return Array.ConvertAll(ids, id =>
            {
                string shell = Xdo("getwindowgeometry", "--shell", id);
                Func<string, string> value = key => shell.Split('\n').First(l => l.StartsWith(key + "=")).Substring(key.Length + 1).Trim();
                return Xdo("getwindowname", id).Trim() + " " + value("WIDTH") + "x" + value("HEIGHT");
            });
        }

        /// <summary>Clicks the shown window (a control is one too) whose text is the given one, near its top left corner or at x, y in it.</summary>
        public void Click(string text, int x = 5, int y = 5)
        {
            var ids = Xdo("search", "--onlyvisible", "--name", ".").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string id = ids.First(i => Xdo("getwindowname", i).Trim() == text);
            Xdo("mousemove", "--window", id, x.ToString(), y.ToString());
            Xdo("click", "1");
        }

        /// <summary>Waits (20 s at most) until the program has written the text to the console.</summary>
        public void WaitForOutput(string text)
        {
            for (int i = 0; i < 40 && !Output.Contains(text); i++)
            {
                Thread.Sleep(500);
            }
            Assert.Contains(text, Output);
        }

        /// <summary>Runs xdotool on this display, e.g. Xdo("type", "abc") or Xdo("key", "Return").</summary>
        public string Xdo(params string[] arguments)
        {
            var info = new ProcessStartInfo("xdotool", string.Join(" ", Array.ConvertAll(arguments, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.EnvironmentVariables["DISPLAY"] = display;
            using (var process = Process.Start(info))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Thread.Sleep(300);
                return text;
            }
        }

        /// <summary>What the program wrote to the console so far.</summary>
        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        string Everything
        {
            get { lock (errors) return Output + errors; }
        }

        /// <summary>Waits for the program to end by itself and gives what it wrote to the console.</summary>
        public string Finish(int seconds = 30)
        {
            if (!launcher.WaitForExit(seconds * 1000))
            {
                throw new TimeoutException("the program did not end: " + Everything);
            }
            launcher.WaitForExit();
            return Output;
        }

        public void Dispose()
        {
            if (!launcher.HasExited) launcher.Kill();
            if (!server.HasExited) server.Kill();
            launcher.Dispose();
            server.Dispose();
        }
    }
}
