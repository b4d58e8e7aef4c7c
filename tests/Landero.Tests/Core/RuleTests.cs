using System;
using System.Collections.Generic;
using System.Reflection;
using Landero.Model;
using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>The rules the runs rest on; each script leaves its results in variables of the main object.</summary>
    [Collection("Core")]
    public class RuleTests
    {
        [Fact]
        public void ArgumentsBindByTheirParticlesNotByTheirOrder()
        {
            CoreScripts.Run("particles.rdr", out ScriptEngine engine);

            Assert.Equal("7", CoreScripts.Variable(engine, "順"));
            Assert.Equal("7", CoreScripts.Variable(engine, "逆"));
        }

        [Fact]
        public void TheProcedureWhoseComplementsMatchTheCallIsChosen()
        {
            CoreScripts.Run("overloads.rdr", out ScriptEngine engine);

            Assert.Equal("(a)", CoreScripts.Variable(engine, "一つ"));
            Assert.Equal("*a*", CoreScripts.Variable(engine, "二つ"));
        }

        [Fact]
        public void ANestedCallLeavesTheOuterVerbItsOwnParticle()
        {
            // 置換したもの takes から, を and its へ; コンソールへ stays with 表示.
            string output = CoreScripts.Run("nested.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "LxL" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void MeasureWordsBindTheNumberBeforeThem()
        {
            // 3文字 (a particle the library declares) and 2番目 (the ordinal of an array).
            string output = CoreScripts.Run("measure.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "abc", "6" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void OperatorsKeepWholeNumbersDivideIntoRealsAndJoinText()
        {
            CoreScripts.Run("conversions.rdr", out ScriptEngine engine);

            Assert.Equal("9", CoreScripts.Variable(engine, "和"));
            Assert.Equal("3.5", CoreScripts.Variable(engine, "商"));
            Assert.Equal("a1", CoreScripts.Variable(engine, "連結"));
        }

        [Fact]
        public void AProcedureSeesTheFileVariablesAndKeepsItsOwnLocal()
        {
            CoreScripts.Run("scopes.rdr", out ScriptEngine engine);

            Assert.Equal("11", CoreScripts.Variable(engine, "全体"));
            Assert.False(engine.RootObject.LanderoType.TryGetField("局所", out _));
        }

        [Fact]
        public void AOneStepVerbTakesItsWholeOkuriganaInThePastForm()
        {
            // 数える -> 数えたもの (not 数えったもの); 選ぶ -> 選んだもの (not 選ったもの).
            string output = CoreScripts.Run("ichidan.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "4", "2" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void AFormalComplementWordTheVerbDoesNotTakeIsReadAsTypeAndParticle()
        {
            // テキストを is a formal complement of XML's テキストを作成; 作る takes WinControl's 種類 テキスト + を.
            string output = LauncherProcess.RunFile(CoreScripts.PathOf("typeword.rdr"), null, 30);

            Assert.Contains("abc", output);
        }

        [Fact]
        public void ANounProcedureIsCalledByItsDefaultArgumentOrItsReceiverAndAPropertyOfTheSameNameStays()
        {
            // 9の平方根 (the の argument), 文から「o」の個数 (receiver by から); an array's 個数 is its property.
            string output = CoreScripts.Run("nouns.rdr", out ScriptEngine engine);

            Assert.Equal(new[] { "3", "2", "3" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void AVerbWordThatIsAlsoAFormalComplementIsReadAsTheComplementOfTheVerbAfterIt()
        {
            // 一行だけ is a noun procedure of Core and the formal complement of 019's 一行だけ取得.
            string connection = System.Environment.GetEnvironmentVariable("LANDERO_PG_ODBC")
                ?? "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=landero;Uid=landero;Pwd=landero";
            string output = LauncherProcess.Run(
                "DBは、ODBCデータベース()\n" +
                "DBへ「" + connection + "」で接続する\n" +
                "先頭は、DBから「SELECT 1, 'x'」を一行だけ取得したもの\n" +
                "コンソールへ先頭の2番目を表示して改行する\n", timeoutSeconds: 30);

            Assert.Contains("x", CoreScripts.Lines(output));
        }

        [Fact]
        public void AnEventOfTheSameNameAsAVerbLeavesTheVerbAfterAMemberAccess()
        {
            // 窓の… registers ウィンドウ's events (閉じる) for the access; taking them off again kept the verb 閉じる unknown.
            string output = LauncherProcess.Run(
                "ウィンドウを窓として作る\n" +
                "窓の位置と大きさを{0,0,200,100}とする\n" +
                "窓を表示する\n" +
                "コンソールへ「表示」を表示して改行する\n" +
                "窓を閉じる\n", timeoutSeconds: 30);

            Assert.Contains("表示", CoreScripts.Lines(output));
        }

        [Fact]
        public void ALongHexOrBinaryLiteralIsReadWhole()
        {
            // 25 hex digits overflowed the decimal and ended the parse; binary digits past the 28th were dropped.
            string output = LauncherProcess.Run(
                "A=0x0FFFFFFFFFFFFFFFFFFFFFFFF\n" +
                "B=0x1000000000000000000000000\n" +
                "C=0b1111111111111111111111111111111111111111\n" +
                "コンソールへA&「/」&Cを表示して改行する\n", timeoutSeconds: 30);

            Assert.Contains("79228162514264337593543950335/1099511627775", CoreScripts.Lines(output));
        }

        [Fact]
        public void ThePlaceOfAPhraseStackLeavesItsPhrasesOnIt()
        {
            // GetRange popped every phrase to read their places, and the stack was left empty.
            var stack = (Stack<IPhrase>)Activator.CreateInstance(typeof(ScriptEngine).Assembly.GetType("Rules.PhraseStack"), true);
            stack.Push(new 助詞字句("を", new CodeRange(new CodePosition(1, 1, 0), 1)));
            stack.Push(new 助詞字句("へ", new CodeRange(new CodePosition(1, 3, 2), 1)));
            var range = (CodeRange)stack.GetType().GetMethod("GetRange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stack, null);

            Assert.Equal(new[] { 0, 3, 2 }, new[] { range.Start.Index, range.Length, stack.Count });
        }

        [Fact]
        public void AMemberNameOfOneSourceIsOfTheKindOfTheTokenItGives()
        {
            // A name only a constant stands behind gives the constant's token; IsType said メンバ名字句.
            Assembly core = typeof(ScriptEngine).Assembly;
            object names = Activator.CreateInstance(core.GetType("Rules.MemberNameTokenFactory"), true);
            object constant = core.GetType("Rules.ConstantValueTokenFactory").GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            names.GetType().GetMethod("AddSource", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(names, new[] { constant });

            Assert.True((bool)names.GetType().GetMethod("IsType").Invoke(names, new object[] { typeof(定数値名字句) }));
        }
    }
}
