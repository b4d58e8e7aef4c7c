using System;
using System.Collections.Generic;
using System.IO;
using Landero;
using Landero.Compiler;
using Landero.Parser;

namespace LanderoCompile
{
    /// <summary>
    /// Compiles a script the three ways Landero.Compiler offers: LanderoCompile.exe script.rdr [window|console] [phrase]
    /// writes beside the script <name>.exe (a program carrying the script and the interpreter),
    /// <name>_full.exe (the script compiled to IL) and <name>.dll (a plug-in library).
    /// Console programs are made unless "window" is given. The developer's phrase, when given, goes into
    /// each of them; a program made without one is refused writes (#901). The native stand-ins (bin/lib*.so) are copied
    /// beside them.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string script = Path.GetFullPath(args[0]);
            string stem = Path.Combine(Path.GetDirectoryName(script), Path.GetFileNameWithoutExtension(script));
            var kind = args.Length > 1 && args[1] == "window" ? CompileKind.Window : CompileKind.Console;
            string phrase = args.Length > 2 ? args[2] : null;
            RuntimeHelper.InitApp();
            // The script's syntax errors are reported with their place, and a script that does not
            // parse gets no program.
            var parser = new ScriptParser();
            int errors = 0;
            parser.ScriptError += (code, message, point) =>
            {
                Console.Error.WriteLine(Place(script, point.LineNo, point.Row) + message);
                errors++;
                return true;
            };
            var files = new List<LanderoFile> { parser.ParseFrom(script) };
            if (errors > 0)
            {
                return 1;
            }
            // ParseFrom gives null for a file that is not there.
            if (files[0] == null)
            {
                Console.Error.WriteLine(Path.GetFileName(script) + ": the file does not exist");
                return 1;
            }
            // The programs load their plug-ins from bytes they carry, where the plug-ins' dllmap configs do not apply: the
            // native stand-ins go beside them, where Mono finds them (./libwinmm.so) when a program is started from its folder.
            foreach (string native in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "lib*.so"))
            {
                File.Copy(native, Path.Combine(Path.GetDirectoryName(script), Path.GetFileName(native)), true);
            }
            int failed = 0;

            var program = new ExcutableRuntimeMaker();
            program.Parameter.Kind = kind;
            program.Parameter.DreamerPhrase = phrase;
            failed += Report(stem + ".exe", () => program.Build(files, stem + ".exe"), () => program.ErrorMessage);

            var compiler = new ScriptFullCompiler();
            compiler.Options.Kind = kind;
            compiler.Options.DreamerPhrase = phrase;
            compiler.CompileError += (code, message, range) =>
            {
                Console.Error.WriteLine(Place(script, range.LineNo, range.Row) + code + ": " + message);
                return true;
            };
            failed += Report(stem + "_full.exe", () => compiler.Compile(files, stem + "_full.exe"), () => null);

            var library = new LibraryRuntimeMaker();
            library.Parameter.Kind = CompileKind.Library;
            library.Parameter.DreamerPhrase = phrase;
            failed += Report(stem + ".dll", () => library.Build(files, stem + ".dll"), () => library.ErrorMessage);
            return failed;
        }

        /// <summary>"script.rdr(line,row): ", the place of an error in the script.</summary>
        static string Place(string script, int line, int row)
        {
            return Path.GetFileName(script) + "(" + line + "," + row + "): ";
        }

        /// <summary>Builds one output and prints its path, or why it was not made; a failed build leaves no file.</summary>
        static int Report(string output, Func<bool> build, Func<string> error)
        {
            try
            {
                if (build())
                {
                    Console.WriteLine(output);
                    return 0;
                }
                Console.WriteLine(output + " failed: " + error());
            }
            catch (Exception e)
            {
                Console.WriteLine(output + " failed: " + e);
            }
            File.Delete(output);
            // Mono writes the symbols beside the program (script_full.exe.mdb).
            File.Delete(output + ".mdb");
            return 1;
        }
    }
}
