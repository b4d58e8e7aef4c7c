/*
 * Runs a console launcher for a static-file web server: it reads command-line options, settles on
 * an existing root directory, then starts the server either normally or in debug mode against a
 * target. When the server reports it launched, it prints the address and root, can open a start
 * page, and waits until Ctrl+C clears the shared static running flag. After that it stops the
 * server and exits with code 0, or with -1 if the launch did not happen. Every piece of text it
 * prints or matches comes from Strings.StringTable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Launcher
{
    internal class Program
    {
        /// <summary>
        /// Shared between the Ctrl+C handler, which clears it, and the wait loop in Main, which
        /// polls it once a second.
        /// </summary>
        private static bool running = true;

        private static void Main(string[] args)
        {
            var server = new Landero.WebServer.RdrWebServer();
            var rootDirectory = default(string);
            var port = 8080;
            var localOnly = false;
            var launchPage = default(string);
            var debugTarget = default(string);
            // Options that take values advance index past what they consume. An option whose
            // values are missing, and any argument that matches nothing, is skipped without error.
            for (var index = 0; index < args.Length; index++)
            {
                if (IsOption(args[index], Strings.StringTable.PathFlag()) && index + 1 < args.Length)
                    rootDirectory = args[++index];
                else if (IsOption(args[index], Strings.StringTable.PortFlag()) && index + 1 < args.Length)
                    int.TryParse(args[++index], out port);
                else if (IsOption(args[index], Strings.StringTable.LaunchFlag()) && index + 3 < args.Length)
                {
                    debugTarget = args[++index];
                    rootDirectory = args[++index];
                    launchPage = args[++index];
                }
                else if (IsOption(args[index], Strings.StringTable.HelpFlag()) || IsOption(args[index], Strings.StringTable.HelpAltFlag()) || IsOption(args[index], Strings.StringTable.HelpSlashFlag()))
                {
                    // Help stops everything before a directory check or server start, even if
                    // other options follow.
                    ShowUsage();
                    return;
                }
                else if (IsOption(args[index], Strings.StringTable.LocalFlag()))
                    localOnly = true;
            }
            // Element 0 of the process's command-line args is the program's own path, so the
            // fallback folders are looked up beside the executable. Each gets a trailing separator
            // appended.
            if (string.IsNullOrEmpty(rootDirectory) || !Directory.Exists(rootDirectory))
            {
                var baseDirectory = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]);
                rootDirectory = Path.Combine(baseDirectory, Strings.StringTable.DefaultRootDirectory()) + Path.DirectorySeparatorChar;
                if (!Directory.Exists(rootDirectory))
                    rootDirectory = Path.Combine(baseDirectory, Strings.StringTable.AlternateRootDirectory()) + Path.DirectorySeparatorChar;
            }
            // Covers both a fallback that also failed and the case where no candidate directory
            // exists at all.
            if (!Directory.Exists(rootDirectory))
            {
                Console.WriteLine(Strings.StringTable.RootMissingMessage() + rootDirectory);
                return;
            }
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            Console.CancelKeyPress += OnCancelKeyPress;
            // A start failure only prints the error. Whether the launch succeeded is then decided
            // solely by server.IsLaunch.
            try
            {
                if (debugTarget == null) server.Start(port, localOnly, rootDirectory); else server.StartDebug(port, localOnly, rootDirectory, debugTarget);
            }
            catch (Exception ex)
            {
                Console.WriteLine(Strings.StringTable.StartFailedMessage());
                Console.WriteLine(ex.Message);
            }
            if (server.IsLaunch)
            {
                var serverUrl = server.GetServerUrl(port, localOnly);
                Console.WriteLine(Strings.StringTable.ServerStartedMessage());
                Console.WriteLine(Strings.StringTable.UrlLabel() + serverUrl);
                Console.WriteLine(Strings.StringTable.RootLabel() + server.DocumentRoot);
                // The page name is appended directly to the server URL, so it must be a valid path
                // relative to that URL.
                if (!string.IsNullOrEmpty(launchPage)) Process.Start(serverUrl + launchPage);
                while (running) Thread.Sleep(1000);
                // Stop writes the sessions, which the next start reads back.
                server.Stop();
                // Exit code 0 for a normal shutdown after Ctrl+C, and -1 below when the server did
                // not launch.
                Environment.Exit(0);
            }
            else
            {
                Console.WriteLine(Strings.StringTable.NotLaunchedMessage());
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// A failure inside a static constructor surfaces as TypeInitializationException. Printing
        /// its inner exception shows the actual cause instead of the wrapper.
        /// </summary>
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = (Exception)e.ExceptionObject;
            if (exception is TypeInitializationException)
            {
                var typeInitException = exception as TypeInitializationException;
                if (typeInitException.InnerException != null) exception = typeInitException.InnerException;
            }
            Console.WriteLine(Strings.StringTable.UnhandledErrorMessage());
            Console.WriteLine(exception.Message);
            Console.WriteLine(exception.StackTrace);
        }

        /// <summary>
        /// Exact, case-sensitive match of the name with either of the two prefixes. Anything else,
        /// including other casing, is not an option.
        /// </summary>
        private static bool IsOption(string argument, string name) => argument == Strings.StringTable.DashPrefix() + name || argument == Strings.StringTable.SlashPrefix() + name;
        /// <summary>
        /// The event is cancelled, so the process ends through the main loop, which stops the server.
        /// </summary>
        private static void OnCancelKeyPress(object sender, ConsoleCancelEventArgs e)
        {
            Console.WriteLine(Strings.StringTable.CancelMessage());
            e.Cancel = true;
            // The wait loop in Main sees this within one sleep interval and then calls
            // server.Stop.
            running = false;
        }

        private static void ShowUsage()
        {
            Console.WriteLine(); Console.WriteLine(Strings.StringTable.UsageTitle());
            Console.WriteLine(Strings.StringTable.UsageLine1()); Console.WriteLine(Strings.StringTable.UsageLine2()); Console.WriteLine(Strings.StringTable.UsageLine3());
        }
    }
}
