using System;
using System.Collections.Generic;
using System.IO;
using Landero;
using Landero.Compiler;
using Landero.Parser;

namespace LanderoCompile
{
    /// <summary>
    /// Compiles a script given on the command line:
    ///   LanderoCompile.exe exe|full|dll script.rdr output [window]
    /// exe: a program that runs the script with the interpreter it carries (ExcutableRuntimeMaker);
    /// full: the script compiled to IL (ScriptFullCompiler); dll: a plug-in library (LibraryRuntimeMaker).
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: LanderoCompile.exe exe|full|dll script.rdr output [window]");
                return 2;
            }
            string mode = args[0], output = Path.GetFullPath(args[2]);
            var kind = args.Length > 3 && args[3] == "window" ? CompileKind.Window : CompileKind.Console;
            RuntimeHelper.InitApp();
            var file = new ScriptParser().ParseFrom(Path.GetFullPath(args[1]));
            var files = new List<LanderoFile> { file };
            bool built;
            string error = null;
            if (mode == "exe")
            {
                var maker = new ExcutableRuntimeMaker();
                maker.Parameter.Kind = kind;
                built = maker.Build(files, output);
                error = maker.ErrorMessage;
            }
            else if (mode == "dll")
            {
                var maker = new LibraryRuntimeMaker();
                maker.Parameter.Kind = CompileKind.Library;
                built = maker.Build(files, output);
                error = maker.ErrorMessage;
            }
            else
            {
                var compiler = new ScriptFullCompiler();
                compiler.Options.Kind = kind;
                compiler.CompileError += (code, message, range) =>
                {
                    Console.Error.WriteLine(code + ": " + message);
                    return true;
                };
                built = compiler.Compile(files, output);
            }
            Console.WriteLine(built ? output : "failed: " + error);
            return built ? 0 : 1;
        }
    }
}
