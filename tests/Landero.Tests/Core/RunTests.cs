using System;
using System.Collections.Generic;
using Landero.Debugger;
using Xunit;

namespace Landero.Tests.Core
{
    [Collection("Core")]
    public class RunTests
    {
        [Fact]
        public void Launcher_RunsAScriptAndShowsItsResults()
        {
            string output = CoreScripts.RunLauncher(out ScriptEngine engine, CoreScripts.PathOf("program.rdr"));

            Assert.Equal(new[] { "3", "三回", "分岐三", "6", "ポチがほえた" }, CoreScripts.Lines(output));
            Assert.Null(engine.ApplicationArguments);
        }

        [Fact]
        public void Launcher_GivesTheArgumentsAfterTheFileToTheScript()
        {
            string output = CoreScripts.RunLauncher(out ScriptEngine engine, CoreScripts.PathOf("first.rdr"), "甲", "乙");

            Assert.Equal(new[] { "甲", "乙" }, engine.ApplicationArguments);
            Assert.Equal(new[] { "一つ目" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Launcher_MarkerFormLoadsSeveralFilesRunsTheFirstAndPassesTheRest()
        {
            string output = CoreScripts.RunLauncher(out ScriptEngine engine, CoreScripts.LauncherString(0),
                CoreScripts.PathOf("first.rdr"), CoreScripts.PathOf("second.rdr"), CoreScripts.LauncherString(1), "甲", "乙");

            Assert.Equal(new[] { "甲", "乙" }, engine.ApplicationArguments);
            Assert.Equal(new[] { "一つ目" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Try_AnErrorInAnArgumentStopsTheCallBefore発生した場合()
        {
            string output = CoreScripts.RunLauncher(out ScriptEngine engine, CoreScripts.PathOf("trycall.rdr"));

            // 表示して改行 does not run with the failed 1÷0 (no empty line), nor does the next statement.
            Assert.Equal("捕捉" + Environment.NewLine, output);
        }

        [Theory]
        [InlineData("syntax_error.rdr", false)]
        [InlineData("runtime_error.rdr", true)]
        public void Run_StopsAtAnErrorWithItsMessageAndPlace(string script, bool divideByZero)
        {
            var errors = new List<KeyValuePair<string, BreakPoint>>();
            string output = CoreScripts.Run(script, out ScriptEngine engine, errors);

            var error = Assert.Single(errors);
            Assert.False(string.IsNullOrWhiteSpace(error.Key));
            if (divideByZero)
            {
                Assert.Contains(new DivideByZeroException().Message, error.Key);
            }
            Assert.Equal(2, error.Value.LineNo);
            Assert.InRange(error.Value.Row, 1, 9);
            Assert.Equal("1", CoreScripts.Variable(engine, "A"));
            Assert.DoesNotContain("続き", output);
        }

        [Fact]
        public void Run_ArrayElementsAreSetSwappedAndWrittenInALiteral()
        {
            // T(1)を4とする parses without error 496; T：1と2を交換する swaps in place (was #117) and
            // 交換したもの gives a swapped copy; a word before a comma in {…} ends there (was one element "A,B").
            var parseErrors = new List<BreakPoint>();
            CoreScripts.Parse("array_elements.rdr", parseErrors);
            var errors = new List<KeyValuePair<string, BreakPoint>>();
            string output = CoreScripts.Run("array_elements.rdr", out ScriptEngine engine, errors);

            Assert.Empty(parseErrors);
            Assert.Empty(errors);
            Assert.Equal(new[] { "{2,4,3}", "{3,4,2}", "{2,4,3}", "乙", "12.5", "3" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Run_AProcedureRedefinedByAnInheritingTypeIsTheOneCalledOnItsObjects()
        {
            // 犬's 説明する and the 動物 one it redefines tied (#117).
            var errors = new List<KeyValuePair<string, BreakPoint>>();
            string output = CoreScripts.Run("override.rdr", out ScriptEngine engine, errors);

            Assert.Empty(errors);
            Assert.Equal(new[] { "犬", "動物" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Run_TruthWordsAreTruthValues()
        {
            // 真/偽/オン/〇 are read by the truth-value token (they were unknown words, texts: もしCが偽なら gave #901);
            // a name holding one (写真) stays a name; × alone is false (was #127), between numbers it multiplies.
            var errors = new List<KeyValuePair<string, BreakPoint>>();
            string output = CoreScripts.Run("truth_values.rdr", out ScriptEngine engine, errors);

            Assert.Empty(errors);
            Assert.Equal(new[] { "一致しない", "オン", "{○,×,○}", "2", "{×,×,6}" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Run_TheReceiverBeforeAColonFillsTheOnlyComplement()
        {
            // タイマー's 開始 and 停止 take only [自分を] (「T:開始する」 was #118 「タイマーを開始」).
            Assert.StartsWith("○\n×\n", LauncherProcess.Run(
                "タイマーをTとして作る\nT:開始する\nコンソールへ(T:動作中)を表示して改行する\nT：停止する\nコンソールへ(T:動作中)を表示して改行する\n", timeoutSeconds: 30));
        }

        [Theory]
        [InlineData("notarray_index.rdr")]
        [InlineData("notarray_swap.rdr")]
        [InlineData("empty_index.rdr")]
        [InlineData("table_expression_index.rdr")]
        public void Run_AnElementOrSwapOnANumberIsAnErrorNotACrash(string script)
        {
            var errors = new List<KeyValuePair<string, BreakPoint>>();
            CoreScripts.Run(script, out ScriptEngine engine, errors);

            // B(1)を4とする and B：1と2を交換する on B = 5, D(「a」)#0を4とする on an element that is nothing,
            // それ(1)を5とする on a 表配列 held by それ (were #901 NullReferenceException).
            var error = Assert.Single(errors);
            Assert.DoesNotContain("#901", error.Key);
            Assert.Equal(2, error.Value.LineNo);
        }
    }
}
