using System;
using System.IO;
using System.Text;
using Xunit;

namespace Landero.Tests.Lib
{
    /// <summary>
    /// 「「x.dll」を利用する」: a script compiled to a library (`mono bin/LanderoCompile.exe lib.rdr` writes lib.dll)
    /// is loaded as a plug-in when the using script is parsed, and the statement does nothing when it runs.
    /// </summary>
    public class UsePluginTests
    {
        [Fact]
        public void CompiledLibrary_IsUsedByAnotherScript()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var library = Path.Combine(folder, "lib.rdr");
            File.WriteAllText(library, string.Join("\n",
                "犬とは",
                "  +名前",
                "  吠える手順",
                "    コンソールへ名前&「がほえた」を表示して改行する",
                "  終わり",
                "終わり", ""), new UTF8Encoding(false));
            LauncherProcess.RunFile(library, program: "LanderoCompile.exe", timeoutSeconds: 30);
            Assert.True(File.Exists(Path.Combine(folder, "lib.dll")));

            var script = Path.Combine(folder, "use.rdr");
            File.WriteAllText(script, string.Join("\n",
                "「lib.dll」を利用する",
                "ポチは犬",
                "ポチの名前を「ポチ」とする",
                "ポチ:吠える", ""), new UTF8Encoding(false));
            Assert.StartsWith("ポチがほえた\n", LauncherProcess.RunFile(script, timeoutSeconds: 30));
        }
    }
}
