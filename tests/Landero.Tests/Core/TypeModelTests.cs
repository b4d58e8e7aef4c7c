using System.Linq;
using System.Reflection;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.TypeModel;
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

        /// <summary>
        /// Words stay what they were after a lookup that registered them again: a 種類 over ウィンドウ leaves 作る and
        /// ボタン to the script, 「自分の名前」 leaves the 種類's fields, a property named like a type (筆) or like a
        /// known word is read after の, also on a value typed at run time (a page made by タブフレーム's 作る), an inherited
        /// member before a particle (「内容を」 in a window 種類) is that member, also before とする, as is a variable named like a
        /// known word (値), and an array literal goes to the array overload.
        /// </summary>
        [Theory]
        [InlineData("主窓とは\n  ウィンドウを継承する\n  見る手順\n    コンソールへ「見た」を表示して改行する\n  終わり\n終わり\n" +
            "ボタン1というボタンを作る\nボタン1の内容を「押す」とする\nコンソールへボタン1の内容を表示して改行する\n", "押す\n")]
        [InlineData("主窓とは\n  ウィンドウを継承する\n  見る手順\n    コンソールへ内容を表示して改行する\n  終わり\n終わり\n" +
            "窓は主窓\n窓の内容を「題名」とする\n窓:見る\n窓を閉じる\n", "題名\n")]
        [InlineData("主窓とは\n  ウィンドウを継承する\n  初期化する手順\n    内容を「題名」とする\n  終わり\n終わり\n" +
            "窓は主窓\n窓:初期化する\n値は、1\n値を値+1とする\nコンソールへ窓の内容&値を表示して改行する\n窓を閉じる\n", "題名2\n")]
        [InlineData("犬とは\n  +名前\n  +年齢\n  設定する手順\n    自分の名前を「ポチ」とする\n    年齢を3とする\n  終わり\n" +
            "  吠える手順\n    コンソールへ名前&年齢&「がほえた」を表示して改行する\n  終わり\n終わり\nポチは犬\nポチ:設定する\nポチ:吠える\n", "ポチ3がほえた\n")]
        [InlineData("キャンバスをキャンバス1として作る\n線1は、キャンバス1へ線を描いたもの\n線1の筆の色を赤とする\n" +
            "コンソールへ線1の筆の色を表示して改行する\n", "赤\n")]
        [InlineData("リストビュー1というリストビューを作る\nリストビュー1へ{「甲」,「乙」}を加える\n" +
            "コンソールへリストビュー1の項目一覧の個数&リストビュー1の項目一覧の1番目の内容を表示して改行する\n", "1甲\n")]
        [InlineData("タブフレーム1というタブフレームを作る\nタブフレーム1へページ1というタブページを作る\nページ1の内容を「二」とする\n" +
            "コンソールへページ1の内容を表示して改行する\n", "二\n")]
        public void Words_StayAfterALookupAndMembersAreFound(string script, string expected)
        {
            Assert.StartsWith(expected, LauncherProcess.Run(script, timeoutSeconds: 30));
        }

        [Fact]
        public void AnUnassignedVariableIsAnArgumentOfACompiledProgramsCall()
        {
            // The call site types a variable by the value it holds: one holding nothing was a NullReferenceException.
            RuntimeHelper.InitApp();
            Assert.Equal("", new RdrCallSite().Invoke(null, "文字列化する", null, new[] { "を" }, new object[] { new PVariableNameBox("X", null) }));
        }

        [Fact]
        public void AnEssentialComplementLeftOutOfACallWithoutAVerbWordIsError106()
        {
            // The message read the text of the call's verb word: a call without one was a NullReferenceException.
            外部手順定義 erase = PluginManager.ConvertType(typeof(文字列), true).Methods.OfType<外部手順定義>().First(m => m.Verb == "消す");
            var error = Assert.Throws<TargetInvocationException>(() => typeof(外部手順定義).GetMethod("CheckMatch", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(erase, new object[] { new NoArgsPrototypePhrase(null, null), false, null }));

            Assert.IsType<LanderoException>(error.InnerException);
        }
    }
}
