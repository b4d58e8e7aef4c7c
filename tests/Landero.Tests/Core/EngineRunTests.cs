using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>What the engine does to a variable a statement changes in place, run by the Launcher.</summary>
    public class EngineRunTests
    {
        // A run-time error would wait in the Launcher's error box: the run times out.
        [Theory]
        // 数学関数.増やす and 基本数学計算.減らす: 浮動小数 stays 浮動小数 (was #115 「浮動小数, A, 倍浮動小数」).
        [InlineData("Aは、1.5\nAを増やす\nコンソールへAを表示して改行する\nAを0.25だけ減らす\nコンソールへAを表示して改行する\n", "2.5\n2.25\n")]
        // 基本数学計算.増やす/減らす keep a fraction written to an 整数 (were 8 and 5: rounded back to 整数).
        [InlineData("Nは、8\nNを0.5だけ増やす\nコンソールへNを表示して改行する\nNを3だけ減らす\nコンソールへNを表示して改行する\n", "8.5\n5.5\n")]
        // A 浮動小数 (0.1) meets a whole number as the decimal it shows (were 0.100000001490116, 0.300000004470348, 9.69999998807907).
        [InlineData("段は、0\n段を0.1だけ増やす\n段を段+0.2とする\nコンソールへ段&「,」&(10-0.3)を表示して改行する\n", "0.3,9.7\n")]
        // An element written as 「A(2)」 is set (was no change, no error).
        [InlineData("Aは、{「一」,「二」,「三」}\nA(2)を「田中」とする\nコンソールへAを表示して改行する\n", "{一,田中,三}\n")]
        // So is one written 「Aの3番目」 or 「Aの2番」 (each made a new variable of that name).
        [InlineData("Aは、{1,2,3}\nAの3番目を9とする\nAの2番を8とする\nコンソールへAを表示して改行する\n", "{1,8,9}\n")]
        public void Run_ChangesTheVariableInPlace(string script, string expected)
        {
            Assert.StartsWith(expected, LauncherProcess.Run(script, timeoutSeconds: 30));
        }
    }
}
