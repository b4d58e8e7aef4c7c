using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Landero.Tests.Programs
{
    /// <summary>
    /// Starts a window program of bin/ as its users do (`mono bin/x.exe args`, under the X display
    /// the tests run in) and watches the display's window list (xwininfo) for its window.
    /// </summary>
    public static class ProgramWindow
    {
        /// <summary>
        /// The display's window list a few seconds after a window titled <paramref name="title"/>
        /// showed up, or null when none did within the time; the program is ended afterwards.
        /// output gets what it printed; whileShown (if given) gets the window list while the program still runs.
        /// </summary>
        public static string Shows(string program, string arguments, string title, out string output, int seconds = 60, Action<string> whileShown = null)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(LauncherProcess.Root, "bin", program) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                var printed = process.StandardOutput.ReadToEndAsync();
                string windows = null;
                try
                {
                    for (int i = 0; i < seconds && windows == null && !process.HasExited; i++)
                    {
                        Thread.Sleep(1000);
                        if (WindowList().Contains("\"" + title + "\""))
                        {
                            Thread.Sleep(3000);
                            windows = WindowList();
                            whileShown?.Invoke(windows);
                        }
                    }
                }
                finally
                {
                    if (!process.HasExited) process.Kill();
                    process.WaitForExit();
                }
                output = printed.Result + error.Result;
                return windows;
            }
        }

        internal static string WindowList()
        {
            using (var list = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string text = list.StandardOutput.ReadToEnd();
                list.WaitForExit();
                return text;
            }
        }
    }
}
