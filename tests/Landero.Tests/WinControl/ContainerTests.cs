using Xunit;

namespace Landero.Tests.WinControl
{
    /// <summary>Parts made into containers that other containers made, and a window 種類's own properties.</summary>
    [Collection("Desktop")]
    public class ContainerTests
    {
        [Fact]
        public void AContainerMadeByAContainerTakesThePartsMadeIntoIt()
        {
            // 帳 and 台 are typed by 作る (タブフレーム, パネル), so their own 作る puts the part in them and 位置と大きさ is theirs.
            using (var desktop = new Desktop(
                "窓は、ウィンドウ()\n" +
                "窓へ帳というタブフレームを作る\n" +
                "帳へ表紙というタブページを作る\n" +
                "表紙へ名札というテキストを作る\n" +
                "窓へ台というパネルを作る\n" +
                "台へ札というテキストを作る\n" +
                "台の位置と大きさを{10,20,150,30}とする\n" +
                "コンソールへ帳のControlsのCount&「,」&表紙のControlsのCount&「,」&台のControlsのCountを表示して改行する\n" +
                "コンソールへ台の横&「,」&台の幅を表示して改行する\n" +
                "窓を閉じる\n"))
            {
                Assert.Equal("1,1,1\n10,150\n", desktop.Finish().Replace("\r", ""));
            }
        }

        [Fact]
        public void AWindowTypesProcedureReadsItsOwnPropertyBeforeAFormalComplementsParticle()
        {
            // 「内容を」 is also a formal complement; after & the 種類's property 内容 is read with its を.
            using (var desktop = new Desktop(
                "画面は、メイン画面()\n" +
                "画面の内容を「題」とする\n" +
                "画面:見せる\n" +
                "画面を閉じる\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  見せる手順\n" +
                "    コンソールへ「内容:」&内容を表示して改行する\n" +
                "  終わり\n" +
                "終わり\n"))
            {
                Assert.Equal("内容:題\n", desktop.Finish().Replace("\r", ""));
            }
        }

        [Fact]
        public void APartsPositionAndSizeGoesIntoAVariableAndIsReadAfterTwoNo()
        {
            // The Rectangle comes as a 配列 into P; after 「画面のボタン1の」 (typed at run time) 位置と大きさ is one member.
            using (var desktop = new Desktop(
                "札というボタンを作る\n" +
                "Pは、札の位置と大きさ\n" +
                "コンソールへPを表示して改行する\n" +
                "画面は、メイン画面()\n" +
                "Qは、画面のボタン1の位置と大きさ\n" +
                "コンソールへQを表示して改行する\n" +
                "画面を閉じる\n" +
                "メイン画面とは\n" +
                "  ウィンドウを継承する\n" +
                "  はじめ手順\n" +
                "    ボタン1というボタンを作る\n" +
                "  終わり\n" +
                "終わり\n"))
            {
                Assert.Equal("{0,0,75,23}\n{0,0,75,23}\n", desktop.Finish().Replace("\r", ""));
            }
        }
    }
}
