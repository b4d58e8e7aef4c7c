using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>The 変える statement the designer writes and the code brackets 『』, run through the Launcher.</summary>
    public class ChangeStatementTests
    {
        [Fact]
        public void Change_SetsAVariableAndAnObjectsMemberToTheValueBeforeに()
        {
            string output = LauncherProcess.Run(
                "動物とは\n  +名前\n終わり\n" +
                "数は、10\n" +
                "数を20に変える\n" +
                "動物をポチとして作る\n" +
                "ポチの名前を「ポチ」に変える\n" +
                "コンソールへ数&ポチの名前を表示して改行する\n", timeoutSeconds: 30);

            Assert.Equal(new[] { "20ポチ" }, CoreScripts.Lines(output));
        }

        [Fact]
        public void CodeBrackets_MakeAProcedureThatRunsItsStatementsAndHoldsTheirText()
        {
            string output = LauncherProcess.Run(
                "処理は、『コンソールへ「中」を表示して改行する』\n" +
                "処理を実行する\n" +
                "コンソールへ処理の内容を表示して改行する\n", timeoutSeconds: 30);

            Assert.Equal(new[] { "中", "コンソールへ「中」を表示して改行する" }, CoreScripts.Lines(output));
        }
    }
}
