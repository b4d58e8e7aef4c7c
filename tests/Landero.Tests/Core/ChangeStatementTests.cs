using System;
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

            // stdout comes first; Mono may add a locale warning on stderr after it.
            Assert.StartsWith("20ポチ" + Environment.NewLine, output);
        }

        [Fact]
        public void CodeBrackets_MakeAProcedureThatRunsItsStatementsAndHoldsTheirText()
        {
            string output = LauncherProcess.Run(
                "処理は、『コンソールへ「中」を表示して改行する』\n" +
                "処理を実行する\n" +
                "コンソールへ処理の内容を表示して改行する\n", timeoutSeconds: 30);

            Assert.StartsWith("中" + Environment.NewLine + "コンソールへ「中」を表示して改行する" + Environment.NewLine, output);
        }
    }
}
