using System;
using System.IO;
using Landero.Tests.Mail;
using Xunit;

namespace Landero.Tests.Core
{
    /// <summary>Members after 「Xの」 and ordinals of them as receivers, each run by the Launcher as users run it.</summary>
    [Collection("Mail")]
    public class MemberNameTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));
        static readonly string Mail = Path.Combine(LauncherProcess.Root, "tests", "Landero.Tests", "Mail", "Data", "sample.eml");

        public MemberNameTests() => Directory.CreateDirectory(folder);

        // stdout comes first; a run-time error would leave the error box open and the run times out.
        static string Run(params string[] lines) => LauncherProcess.Run(string.Join("\n", lines) + "\n", timeoutSeconds: 30);

        [Fact]
        public void AVariableNamedAsANounProcedureLeavesTheProcedure()
        {
            // 「合計は、値段の合計」 and 「X=値段の平均」 beside a variable 平均 read the variable as the element it gave (#123 0, 2);
            // 「値段のN」 stays the element.
            Assert.StartsWith("248.5/124.25/98.5\n", Run("値段は、{150,98.5}", "平均=0", "合計は、値段の合計", "X=値段の平均", "N=2",
                "コンソールへ合計&「/」&X&「/」&値段のNを表示して改行する"));
        }

        [Fact]
        public void AMemberNameStartingWithAVerbIsOneMemberOfAValueTypedAtRunTime()
        {
            // 作成 and 送信 are verbs: 作成日 of a 書庫項目 and 送信日 of a 受信メール are read whole.
            Directory.CreateDirectory(Path.Combine(folder, "元"));
            File.WriteAllText(Path.Combine(folder, "元", "一.txt"), "1");
            File.SetLastWriteTime(Path.Combine(folder, "元", "一.txt"), new DateTime(2001, 2, 3));

            Assert.StartsWith("2001\n2026\n", Run(
                "「" + folder + "/元」を「" + folder + "/書庫.zip」へ圧縮する",
                "書庫は、「" + folder + "/書庫.zip」を書庫ファイルとして開く",
                "目録は、書庫から「*」でファイル一覧を取得",
                "項目＝無",
                "項目は、目録の1番目",
                "コンソールへ項目の作成日の年を表示して改行する",
                "手紙＝無",
                "手紙は、メール管理で「" + Mail + "」から読み込んだもの",
                "コンソールへ手紙の送信日の年を表示して改行する"));
        }

        [Fact]
        public void AnOrdinalOfAMemberIsTheReceiverOfAVerb()
        {
            // The element of a plug-in array (添付ファイル一覧) chooses the verb's overload (添付ファイル's 保存).
            Assert.StartsWith("済\n", Run(
                "手紙は、メール管理で「" + Mail + "」から読み込んだもの",
                "手紙の添付ファイル一覧の1番目を「" + folder + "」へ保存する",
                "コンソールへ「済」を表示して改行する"));
            Assert.True(File.Exists(Path.Combine(folder, "見積.txt")));
        }

        [Fact]
        public void ATraysMembersAndOrdinalsAreReadAtRunTime()
        {
            // 受信メールボックス型 has no 一覧 (受信トレイ has): Data's 一覧 noun procedure does not take it.
            // 「トレイの2番目」 is read by 受信トレイ's 番目 indexer as the receiver of 削除する.
            MailServer.Clear();
            MailServer.Deliver(MailServer.Sample("sample.eml"));
            MailServer.Deliver(MailServer.Sample("sample.eml"));

            string output = MailServer.Run(@"
箱はPOP3サーバ
箱のサーバ名を「{host}」とする
箱のポート番号を{pop3}とする
箱のユーザ名を「{user}」とする
箱のパスワードを「{password}」とする
箱へ接続する
トレイは、箱から受信したもの
A＝トレイの一覧
コンソールへAの個数を表示して改行する
トレイの2番目を削除する
箱から切断する
コンソールへ「済」を表示して改行する
");

            Assert.Equal(new[] { "2", "済" }, MailServer.Lines(output));
            Assert.Single(MailServer.Inbox());
        }
    }
}
