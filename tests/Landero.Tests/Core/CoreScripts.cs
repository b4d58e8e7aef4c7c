using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Landero.Debugger;
using Landero.Parser;
using Landero.TypeModel;
using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>The console and the engine's static settings are shared, so these tests run one at a time.</summary>
    [CollectionDefinition("Core", DisableParallelization = true)]
    public class CoreCollection
    {
    }

    /// <summary>Parses and runs the scripts of Scripts/ the way Launcher's Main does.</summary>
    internal static class CoreScripts
    {
        static readonly Assembly launcher = Assembly.Load("Launcher");

        public static string PathOf(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Core", "Scripts", name);

        /// <summary>A string of the Launcher, read at run time through its own StringTable.</summary>
        public static string LauncherString(int number) =>
            (string)launcher.GetType("Resources.StringTable").GetMethod("GetString" + number).Invoke(null, null);

        /// <summary>Parses as Main does; every script error reported is added to errors.</summary>
        public static LanderoFile Parse(string name, List<BreakPoint> errors)
        {
            RuntimeHelper.InitApp();
            var parser = new ScriptParser(true);
            parser.ScriptError += (title, message, point) => { errors.Add(point); return true; };
            return parser.ParseFrom(PathOf(name));
        }

        /// <summary>Runs Launcher's Main; gives what the script wrote to the console and the engine Main made.</summary>
        public static string RunLauncher(out ScriptEngine engine, params string[] args)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                launcher.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            engine = (ScriptEngine)launcher.GetType("Launcher.Program").GetField("app", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return output.ToString();
        }

        /// <summary>Main's steps, with the engine's run-time errors (message, place) added to errors; gives the console output.</summary>
        public static string Run(string name, out ScriptEngine engine, List<KeyValuePair<string, BreakPoint>> errors = null)
        {
            RuntimeHelper.InitApp();
            LanderoFile file = new ScriptParser(true).ParseFrom(PathOf(name));
            ScriptEngine.SetMessageNotifierName(LauncherString(8));
            ScriptEngine.SetEngineEnvironmentName(LauncherString(9));
            engine = new ScriptEngine();
            engine.SetDreamer();
            engine.RuntimeError += (message, point, scope) => { errors?.Add(new KeyValuePair<string, BreakPoint>(message, point)); return false; };
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                engine.Run(file, null);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>The value of a variable of the script's main object, as text.</summary>
        public static string Variable(ScriptEngine engine, string name)
        {
            PType type = engine.RootObject.LanderoType;
            Assert.True(type.TryGetField(name, out IPField field), name);
            return PConverter.ToString(type.GetFieldValue(engine.RootObject, field));
        }

        public static string[] Lines(string output) => output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
    }
}
