using System;
using Xunit;

namespace Landero.Tests.Lib
{
    /// <summary>
    /// Members a plug-in object inherits from its .NET base that no script type lists (a データ表 is a DataTable, a データ行
    /// a DataRow), read and set from scripts run by the Launcher.
    /// </summary>
    public class NetMemberTests
    {
        static string Script(params string[] lines) => string.Join("\n", lines) + "\n";

        const string TableWithOneRow = "表は、データ表()\n表へ「番号」という列を加える\n表へ「名前」という列を加える\n表へ{1,「甲」}を加える\n" +
            "一覧は、表の行一覧\nRは、一覧(1)\n";

        [Fact]
        public void InheritedPropertyIsReadAndARowValueIsSetByIndexAndBy設定()
        {
            Assert.StartsWith("2\n乙\n5\n", LauncherProcess.Run(TableWithOneRow + Script(
                "コンソールへ表のColumnsのCountを表示して改行する",
                "Rの「名前」を「乙」とする",
                "コンソールへRの「名前」を表示して改行する",
                "Rの「番号」へ5を設定",
                "コンソールへRの「番号」を表示して改行する"), timeoutSeconds: 30));
        }

        [Fact]
        public void UnknownMemberAndUnknownIndexAreErrors()
        {
            Assert.StartsWith("列なし\n項目なし\n", LauncherProcess.Run(TableWithOneRow + Script(
                "例外監視",
                "  Rの「無い列」を「乙」とする",
                "  コンソールへ「届かない」を表示して改行する",
                "発生した場合",
                "  コンソールへ「列なし」を表示して改行する",
                "監視終わり",
                "例外監視",
                "  Xは、表のNoSuchMember",
                "  コンソールへ「届かない」を表示して改行する",
                "発生した場合",
                "  コンソールへ「項目なし」を表示して改行する",
                "監視終わり"), timeoutSeconds: 30));
        }
    }
}
