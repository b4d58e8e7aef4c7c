using System;
using System.IO;
using System.Reflection;
using System.Text;
using Landero.TypeModel;
using Xunit;

namespace Landero.Tests.Compiler
{
    /// <summary>
    /// Compiles scripts with the example program (examples/LanderoCompile: `mono bin/LanderoCompile.exe
    /// x.rdr` writes x.exe, x_full.exe and x.dll beside the script) and runs what it made.
    /// </summary>
    public class CompilerTests
    {
        const string Script =
            "数は、10\n" +
            "もし数が5より大きいなら\n" +
            "  コンソールへ「大きい」を表示して改行する\n" +
            "そうでなければ\n" +
            "  コンソールへ「小さい」を表示して改行する\n" +
            "もし終わり\n" +
            "コンソールへ(数を倍にしたもの)を表示して改行する\n" +
            "【X】を倍にする手順\n" +
            "  X×2を返す\n" +
            "終わり\n";

        /// <summary>What the script prints when the Launcher runs it (the Launcher may add X warnings on stderr after it).</summary>
        const string Printed = "大きい\n20\n";

        const string Library =
            "犬とは\n" +
            "  +名前\n" +
            "  吠える手順\n" +
            "    コンソールへ名前&「がほえた」を表示して改行する\n" +
            "  終わり\n" +
            "終わり\n";

        /// <summary>Writes the script into a new folder and compiles it; gives the script's path.</summary>
        static string Compile(string name, string text)
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-compiler", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name + ".rdr");
            File.WriteAllText(path, text, new UTF8Encoding(false));
            LauncherProcess.RunFile(path, program: "LanderoCompile.exe", timeoutSeconds: 180);
            return path;
        }

        static string Made(string script, string suffix) => Path.Combine(Path.GetDirectoryName(script), Path.GetFileNameWithoutExtension(script) + suffix);

        [Fact]
        public void FullCompiledProgram_PrintsWhatTheInterpreterPrints()
        {
            string script = Compile("full", Script);
            Assert.StartsWith(Printed, LauncherProcess.RunFile(script));
            Assert.Equal(Printed, LauncherProcess.RunFile(script, program: Made(script, "_full.exe")));
        }

        [Fact]
        public void InterpreterProgram_PrintsWhatTheInterpreterPrints()
        {
            string script = Compile("interp", Script);
            Assert.StartsWith(Printed, LauncherProcess.RunFile(script));
            Assert.Equal(Printed, LauncherProcess.RunFile(script, program: Made(script, ".exe")));
        }

        [Fact]
        public void Library_IsAPlugInWhoseProceduresRunTheScript()
        {
            string script = Compile("lib", Library);
            // A host has its base library loaded before any plug-in (the Launcher's parser does).
            PluginManager.LoadBaseLibrary();
            var assembly = Assembly.LoadFrom(Made(script, ".dll"));
            Assert.True(PluginManager.IsPlugin(assembly));
            Assert.True(PluginManager.Load(assembly).Types.ContainsKey("犬"));
            var type = assembly.GetType("lib.犬");
            var dog = Activator.CreateInstance(type);
            type.GetProperty("名前").SetValue(dog, "ポチ");
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                type.GetMethod("吠える").Invoke(dog, null);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal("ポチがほえた" + Environment.NewLine, output.ToString());
        }
    }
}
