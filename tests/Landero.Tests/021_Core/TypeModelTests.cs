using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>What the type model gives a script's values: plug-in members, script members and property access, run by the Launcher.</summary>
    public class TypeModelTests
    {
        /// <summary>
        /// [種類(typeof(テキストベース))] and [種類(typeof(パネルベース))] lend their members to テキスト領域, パネル and the split
        /// panel's sides; タブフレーム holds タブページ as the containers hold their parts.
        /// </summary>
        [Fact]
        public void ExtraTypeInfo_MembersAreTheTypes_TabFrameHoldsPages()
        {
            string output = LauncherProcess.Run(string.Join("\n",
                "テキスト1というテキスト領域を作る",
                "テキスト1の内容を「あいう」とする",
                "テキスト1へ「えお」を加える",
                "コンソールへテキスト1の内容&テキスト1の文字数&テキスト1の行数を表示して改行する",
                "パネル1というパネルを作る",
                "ボタン1というボタンを作る",
                "パネル1へボタン1を貼る",
                "分割パネル1という分割パネルを作る",
                "分割パネル1の左側へボタン2というボタンを作る",
                "コンソールへパネル1の子部品一覧の個数&分割パネル1の左側の子部品一覧の個数を表示して改行する",
                "タブフレーム1というタブフレームを作る",
                "タブフレーム1へページ1というタブページを作る",
                "タブフレーム1へページ2というタブページを作る",
                "コンソールへタブフレーム1の子部品一覧の個数&ページ2の親の子部品一覧の個数を表示して改行する", ""), timeoutSeconds: 30);

            Assert.StartsWith("あいうえお51\n11\n22\n", output);
        }
    }
}
