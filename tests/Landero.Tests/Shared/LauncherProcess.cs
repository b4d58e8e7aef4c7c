/*
 * Runs a script in its own mono process from the repository's bin folder and returns what it
 * printed. Run writes the script text to a fresh scratch folder and passes that path to RunFile.
 * RunFile starts the chosen program on the path, with the script's folder as working directory and
 * any extra environment, then waits for it and returns stdout followed by stderr. Root is found
 * once by walking up from the test's base directory to Landero.sln, and every program path is
 * built from it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Landero.Tests
{
    /// <summary>
    /// Runs a script the way its users do: `mono bin/Launcher.exe script.rdr` from the repository's bin/,
    /// where the plug-ins stand beside the engine.
    /// </summary>
    public static class LauncherProcess
    {
        public static readonly string Root = FindRoot();

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Landero.sln"))) dir = dir.Parent;
            // If no folder up to the file-system root holds Landero.sln, Root is null, and
            // Path.Combine in RunFile then throws ArgumentNullException.
            return dir?.FullName;
        }

        /// <summary>Writes the script to a scratch folder, runs it and gives its console output (stdout, then stderr).</summary>
        public static string Run(string script, IDictionary<string, string> environment = null, int timeoutSeconds = 60)
        {
            // A new GUID folder for each call keeps tests that run at the same time from
            // overwriting each other's script.rdr.
            var folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script, new UTF8Encoding(false));
            return RunFile(path, environment, timeoutSeconds);
        }

        public static string RunFile(string path, IDictionary<string, string> environment = null, int timeoutSeconds = 60, string program = "Launcher.exe", string arguments = "")
        {
            // The program and script paths are quoted so that spaces survive, but arguments is
            // appended as given, so callers must quote it themselves.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "bin", program) + "\" \"" + path + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
                WorkingDirectory = Path.GetDirectoryName(path),
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (environment != null)
                foreach (var pair in environment) info.EnvironmentVariables[pair.Key] = pair.Value;
            using (var process = Process.Start(info))
            {
                // Both streams are read asynchronously before the wait, so a full pipe on either
                // one cannot stall the child until the timeout.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                // The timeout is in milliseconds, so the default of 60 seconds gives 60000. On
                // expiry the process is killed and a TimeoutException naming the script is thrown,
                // and no partial output is returned.
                if (!process.WaitForExit(timeoutSeconds * 1000))
                {
                    process.Kill();
                    throw new TimeoutException(path);
                }
                // Stdout comes before stderr, so callers that take the first lines get the
                // script's own output ahead of any runtime messages.
                return output.Result + error.Result;
            }
        }
    }
}
