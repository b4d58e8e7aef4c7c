using System;
using System.Collections.Generic;
using System.IO;
using Landero.Debugger;
using Landero.Model;
using Landero.Parser;
using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>The block statements run from Launcher's steps; each script prints one line per case.</summary>
    [Collection("Core")]
    public class StatementTests
    {
        [Fact]
        public void Loops_RunByCountRangeWhileUntilAndUntilLeft()
        {
            string output = CoreScripts.Run("loops.rdr", out ScriptEngine engine);

            // 3回; i へ 1 から 4 まで, skipping 3 with 続ける; の間; になるまで; 繰り返す left with 抜ける.
            Assert.Equal(new[] { "3", "7", "11", "15", "20" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void EachLoop_GivesEveryElementOnceToTheVariableByのすべてのAndByそれぞれ()
        {
            string output = CoreScripts.Run("each.rdr", out ScriptEngine engine);

            // それぞれ繰り返す without a variable gives the element as それ.
            Assert.Equal(new[] { "1", "2", "3", "ポチ!", "タマ!", "10", "20", "30" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Pronoun_それIsTheResultOfThePreviousCall()
        {
            string output = CoreScripts.Run("sore.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "LxL", "WxW" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Kind_DeclaredBeforeTheMainCodeWithTheInheritClauseInItsHeaderRuns()
        {
            // 「犬とは、動物を継承する」, both 種類 above the statements that use them.
            string output = CoreScripts.Run("kindfirst.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "ポチがほえた", "ポチが鳴いた" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Reference_TheProceduresOfAReferredFileBesideTheScriptCanBeCalled()
        {
            // 「referred.rdr」を参照する: the file is found beside refer.rdr, whatever the current folder.
            string output = CoreScripts.Run("refer.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "こんにちは、太郎" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Reference_IsFoundBesideAScriptGivenByAPathRelativeToTheCurrentFolder()
        {
            // The Launcher's 「Core/Scripts/refer.rdr」: referred.rdr was looked for in Core/Scripts/Core/Scripts.
            // referred.rdr refers back to refer.rdr, which the parse of refer.rdr is reading (that looped).
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                RuntimeHelper.InitApp();
                LanderoFile file = new ScriptParser(true).ParseFrom(Path.Combine("Core", "Scripts", "refer.rdr"));
                Assert.Contains(file.References, n => n is LanderoFile && n.Location.EndsWith("referred.rdr"));
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
        }

        [Theory]
        [InlineData("east.rdr", new[] { "東す東", "西す西", "西東か東西" })]
        [InlineData("west.rdr", new[] { "西す西", "西東か東西", "東す東" })]
        public void Reference_TwoFilesThatReferToEachOtherCallEachOthersProcedures(string name, string[] expected)
        {
            // The file that starts was skipped as the other referred back to it, so its procedures were #127 there.
            var errors = new List<KeyValuePair<string, BreakPoint>>();
            string output = CoreScripts.Run(name, out ScriptEngine engine, errors);

            Assert.Empty(errors);
            Assert.Equal(expected, CoreScripts.Lines(output));
        }

        [Theory]
        [InlineData("ring1.rdr", new[] { "一z一", "二z二", "三y三", "一y一", "二x二", "三x三" })]
        [InlineData("ring3.rdr", new[] { "三y三", "一y一", "二x二", "三x三", "一z一", "二z二" })]
        public void Reference_ThreeFilesThatReferToEachOtherInARingCallEachOthersProcedures(string name, string[] expected)
        {
            // The file that referred back reached only the file it named, not the middle of the ring (二's procedures were #127 in ring3.rdr).
            var errors = new List<KeyValuePair<string, BreakPoint>>();
            string output = CoreScripts.Run(name, out ScriptEngine engine, errors);

            Assert.Empty(errors);
            Assert.Equal(expected, CoreScripts.Lines(output));
        }

        [Fact]
        public void Branch_RunsTheCaseHoldingTheValueElseTheOtherCase()
        {
            string output = CoreScripts.Run("branch.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "一", "二か三", "二か三", "他" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Kind_ObjectsMadeWith作るKeepTheirOwnFieldsAndTakeTheInheritedProcedures()
        {
            string output = CoreScripts.Run("class.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "ポチがほえた", "タマがほえた", "ポチがごはんに鳴いた", "ミケがほえた" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void Kind_Itsはじめ手順RunsWhenAnObjectIsMade()
        {
            string output = CoreScripts.Run("kindstart.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "ポチがほえた" }, CoreScripts.Lines(output));
        }
    }
}
