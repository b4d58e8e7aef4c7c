using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>What the engine gives the objects a script makes, run through the Launcher: their events bound by name, the host of global objects.</summary>
    public class EngineHostTests
    {
        [Fact]
        public void NamedEvent_IsBoundToAnObjectSetWithWa()
        {
            string output = LauncherProcess.Run("ボタン1は、ボタン\nボタン1をクリックする\n\n" +
                "ボタン1がクリックされた時の手順\n  コンソールへ「クリック」を表示して改行する\n終わり\n");

            Assert.StartsWith("クリック\n", output);
        }

        // Without its host the object fails and the Launcher's error dialog waits: the run times out.
        [Theory]
        [InlineData("メロディという「」を演奏する\nコンソールへ「演奏した」を表示して改行する\n", "演奏した")]
        [InlineData("「作業新」というフォルダを「」へ作成する\n「作業新」というフォルダを削除する\nコンソールへ「消した」を表示して改行する\n", "消した")]
        public void GlobalObject_GetsItsHostAndTheServicesItAsksFor(string script, string expected)
        {
            Assert.StartsWith(expected + "\n", LauncherProcess.Run(script, timeoutSeconds: 20));
        }
    }
}
