/*
 * Scripts drive the MSIL plug-in through LauncherProcess, and each test checks what the console
 * shows. Tests that build a program write their script into a new temp folder and run it twice.
 * The first run executes the script, which builds and saves the assembly. The second run passes
 * program: so that the saved executable runs instead, and its output is compared. The test of
 * instruction names passes its script text straight to LauncherProcess.Run and needs no file.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace Landero.Tests.MSIL
{
    /// <summary>
    /// A script builds an assembly with the MSIL plug-in (中間コード生成機, 仮想機械クラス, 仮想機械メソッド) and saves it;
    /// the saved program runs under Mono. The plug-in stands in bin/plugins: a script loads it with 「…を利用する」.
    /// </summary>
    public class MsilScriptTests
    {
        /// <summary>Saved under the module's name or another (「adder」 to sum.exe), the program holds its code and runs.</summary>
        [Theory]
        [InlineData("adder.exe")]
        [InlineData("sum.exe")]
        public void SavedProgram_AddsTwoNumbers(string fileName)
        {
            // A GUID-named folder under the temp path keeps each run, and each InlineData case,
            // from overwriting another's script or program.
            var folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var program = Path.Combine(folder, fileName);
            var script = Path.Combine(folder, "msil.rdr");
            // The script is written as UTF-8 without a byte order mark. The program path is
            // spliced between 「 and 」 so the save line names the exact file the second run
            // executes. The IL pushes 2 and 3, adds them and hands the sum to
            // Console.WriteLine(整数) before ret.
            File.WriteAllText(script, string.Join("\n",
                "「Landero.MSIL.dll」を利用する",
                "コードは、中間コード生成機で「adder」を作ったもの",
                "型は、コードへ「Calc」というクラスを作ったもの",
                "Mは、型へ「Main」という静的メソッドを作ったもの",
                "呼び出しは、Mでメソッド呼び出しを作ったもの",
                "呼び出しのクラス名を「System.Console」とする",
                "呼び出しのメソッド名を「WriteLine」とする",
                "呼び出しの引数型一覧を{「整数」}とする",
                "Mへ「ldc.i4」を2で命令を書く",
                "Mへ「ldc.i4」を3で命令を書く",
                "Mへ「add」を命令を書く",
                "Mへ「call」を呼び出しで命令を書く",
                "Mへ「ret」を命令を書く",
                "型を完成する",
                "コードのコンソール開始メソッドをMとする",
                "コードを「" + program + "」へ保存する",
                "コンソールへ「保存」を表示して改行する", ""), new UTF8Encoding(false));
            // The script prints 保存 only after the save step, so StartsWith shows the assembly was
            // written with no error ahead of it.
            Assert.StartsWith("保存\n", LauncherProcess.RunFile(script, timeoutSeconds: 30));
            // With program: set, the saved executable runs and its whole output must be exactly 5
            // and a newline, which is 2 + 3 from the IL.
            Assert.Equal("5\n", LauncherProcess.RunFile(script, timeoutSeconds: 30, program: program));
        }

        [Fact]
        public void Instruction_UnknownNameIsAnError_BothSpellingsAreRead()
        {
            // The unknown opcode is written inside 例外監視, so 届かない never prints and 命令なし does.
            // Ldc_I4, the System.Reflection.Emit OpCodes field spelling, is then accepted like
            // ldc.i4. 書けた shows the later instructions raised nothing; nothing is completed or
            // saved here.
            Assert.StartsWith("命令なし\n書けた\n", LauncherProcess.Run(string.Join("\n",
                "「Landero.MSIL.dll」を利用する",
                "コードは、中間コード生成機で「bad」を作ったもの",
                "型は、コードへ「Calc」というクラスを作ったもの",
                "Mは、型へ「Main」という静的メソッドを作ったもの",
                "例外監視",
                "  Mへ「nosuch.op」を命令を書く",
                "  コンソールへ「届かない」を表示して改行する",
                "発生した場合",
                "  コンソールへ「命令なし」を表示して改行する",
                "監視終わり",
                "Mへ「Ldc_I4」を7で命令を書く",
                "Mへ「pop」を命令を書く",
                "Mへ「ret」を命令を書く",
                "コンソールへ「書けた」を表示して改行する", ""), timeoutSeconds: 30));
        }

        /// <summary>
        /// 「Mでラベルを作る」 makes a branch target (the plug-in is used); a script that does not use it makes a window
        /// 「ラベル」 with the same words.
        /// </summary>
        [Fact]
        public void Label_MSILWhenUsed_WindowLabelOtherwise()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var program = Path.Combine(folder, "jump.exe");
            var script = Path.Combine(folder, "msil.rdr");
            // br jumps to 先, which is placed after the first ldstr/call pair, so only 飛んだ should
            // be printed. A branch landing anywhere else would put 飛ばない first.
            File.WriteAllText(script, string.Join("\n",
                "「Landero.MSIL.dll」を利用する",
                "コードは、中間コード生成機で「jump」を作ったもの",
                "型は、コードへ「Calc」というクラスを作ったもの",
                "Mは、型へ「Main」という静的メソッドを作ったもの",
                "呼び出しは、Mでメソッド呼び出しを作ったもの",
                "呼び出しのクラス名を「System.Console」とする",
                "呼び出しのメソッド名を「WriteLine」とする",
                "呼び出しの引数型一覧を{「文字列」}とする",
                "先は、Mでラベルを作ったもの",
                "Mへ「br」を先で命令を書く",
                "Mへ「ldstr」を「飛ばない」で命令を書く",
                "Mへ「call」を呼び出しで命令を書く",
                "Mへ先をラベルを置く",
                "Mへ「ldstr」を「飛んだ」で命令を書く",
                "Mへ「call」を呼び出しで命令を書く",
                "Mへ「ret」を命令を書く",
                "型を完成する",
                "コードのコンソール開始メソッドをMとする",
                "コードを「" + program + "」へ保存する", ""), new UTF8Encoding(false));
            // This run's output is not checked; it only has to save jump.exe for the run below.
            LauncherProcess.RunFile(script, timeoutSeconds: 30);
            Assert.Equal("飛んだ\n", LauncherProcess.RunFile(script, timeoutSeconds: 30, program: program));
            // Without 「Landero.MSIL.dll」を利用する the same ラベル words make a window label whose 内容
            // reads back as set.
            Assert.StartsWith("abc\n", LauncherProcess.Run(string.Join("\n",
                "ラベル1というラベルを作る",
                "ラベル1の内容を「abc」とする",
                "コンソールへラベル1の内容を表示して改行する", ""), timeoutSeconds: 30));
        }
    }
}
