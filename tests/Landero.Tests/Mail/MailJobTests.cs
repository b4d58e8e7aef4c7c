/*
 * These tests run mail scripts against a test mail server and then check the result. Each test
 * joins server blocks to its own script lines and runs them with MailServer.Run. Files the script
 * needs are placed beside it with MailServer.Beside. The checks read the console lines through
 * MailServer.Lines and the stored mails through MailServer.Inbox, parsing them with MailReader.
 * Every test starts from MailServer.Clear in the constructor. The Mail collection keeps xUnit from
 * running these tests in parallel with each other against the one server.
 */
using System.IO;
using System.Linq;
using System.Text;
using DRADETEC.Net;
using DRADETEC.Reader;
using Xunit;

namespace Landero.Tests.Mail
{
    /// <summary>The jobs of Landero.Network.Mail, each from a script run by the Launcher against the servers of start-mail.sh.</summary>
    [Collection("Mail")]
    public class MailJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Clear runs before each one; the Single
        /// and Empty checks on Inbox rely on this.
        /// </summary>
        public MailJobTests() => MailServer.Clear();

        /// <summary>
        /// These script fragments declare a receiving server 箱 or a sending server 鯖, and tests put
        /// them ahead of their own lines. The braced placeholders stand for the test server's
        /// settings. POP3 and IMAP both use 箱, so a script takes only one of them.
        /// </summary>
        const string Pop3Server = @"
箱はPOP3サーバ
箱のサーバ名を「{host}」とする
箱のポート番号を{pop3}とする
箱のユーザ名を「{user}」とする
箱のパスワードを「{password}」とする
";

        const string ImapServer = @"
箱はIMAPサーバ
箱のサーバ名を「{host}」とする
箱のポート番号を{imap}とする
箱のユーザ名を「{user}」とする
箱のパスワードを「{password}」とする
";

        /// <summary>
        /// No account is set here; tests that authenticate add ユーザ名 and パスワード inline or through
        /// SmtpWithAccount.
        /// </summary>
        const string SmtpServer = @"
鯖は送信サーバ
鯖のサーバ名を「{host}」とする
鯖のポート番号を{smtp}とする
鯖の送信者名を「{address}」とする
";

        /// <summary>
        /// Sample is read once and shared. Tests load it with Deliver or an IMAP Append, and the
        /// receive tests expect its subject, sender, two-line body and 見積.txt attachment.
        /// </summary>
        static readonly byte[] Sample = MailServer.Sample("sample.eml");

        [Fact]
        public void Send_MailWithJapaneseSubjectBodyAndAttachmentThroughSmtpAuth()
        {
            // The attachment ends in CRLF and is compared byte for byte below, so any line-ending
            // change on the way fails the test.
            var attachment = Encoding.UTF8.GetBytes("議事録の中身\r\n");

            string output = MailServer.Run(SmtpServer + @"
鯖の認証を真とする
鯖のユーザ名を「{user}」とする
鯖のパスワードを「{password}」とする
手紙は送信メール
手紙の宛先を{「{address}」}とする
手紙の件名を「会議の議事録」とする
手紙の本文を「本日の議事録を送ります。」とする
手紙の添付ファイル一覧を{「議事録.txt」}とする
鯖へ手紙を送信する
コンソールへ「送信しました」を表示して改行する
", MailServer.Beside("議事録.txt", attachment));

            Assert.Contains("送信しました", output);
            var raw = Assert.Single(MailServer.Inbox());
            // The Received trace records the AUTH mechanism, and with 認証 set true it must be
            // LOGIN.
            Assert.Contains("with ESMTPA (LOGIN)", Encoding.ASCII.GetString(raw));
            var mail = new MailReader(new MemoryStream(raw), false);
            Assert.Equal("会議の議事録", mail.HeaderCollection["Subject"]);
            Assert.Equal("本日の議事録を送ります。", mail.MainText.TrimEnd());
            // Exactly one attachment must arrive, with its name and its whole content, read from
            // offset 0 for FileSize bytes.
            var file = Assert.Single(mail.FileCollection.Cast<DRADETEC.Reader.File>());
            Assert.Equal("議事録.txt", file.FileName);
            Assert.Equal(attachment, file.GetData(0, file.FileSize));
        }

        [Fact]
        public void Send_HtmlBodyNamesTheCharsetItIsWrittenIn()
        {
            MailServer.Run(SmtpServer + @"
手紙は送信メール
手紙の宛先を{「{address}」}とする
手紙の件名を「HTML」とする
手紙のHTML本文を「<p>こんにちは</p>」とする
鯖へ手紙を送信する
");

            var raw = Assert.Single(MailServer.Inbox());
            // The HTML part must name iso-2022-jp, and decoding it with that charset must give the
            // original text back.
            Assert.Contains("Content-Type: text/html; charset=iso-2022-jp", Encoding.ASCII.GetString(raw));
            Assert.Equal("<p>こんにちは</p>", new MailReader(new MemoryStream(raw), false).MainText.TrimEnd());
        }

        [Fact]
        public void Send_SeveralRecipientsGoCommaSeparatedAndComeBackOneByOne()
        {
            // The first recipient has a comma inside its quoted display name, so splitting the
            // list at every comma would give four addresses, not three.
            string output = MailServer.Run(Pop3Server + SmtpServer + @"
手紙は送信メール
手紙の宛先を{「""Sato, Ken"" <ken@example.org>」, 「花子 <hanako@example.com>」, 「{address}」}とする
手紙のCC宛先を{「次郎 <jiro@example.com>」}とする
手紙の件名を「連絡」とする
鯖へ手紙を送信する
届いた手紙は、箱から受信したものの1番目
コンソールへ届いた手紙の宛先の個数を表示して改行する
コンソールへ届いた手紙の宛先の1番目を表示して改行する
コンソールへ届いた手紙の宛先の2番目を表示して改行する
コンソールへ届いた手紙の宛先の3番目を表示して改行する
コンソールへ届いた手紙のCC宛先の1番目を表示して改行する
");

            Assert.Equal(new[] { "3", "\"Sato, Ken\" <ken@example.org>", "花子 <hanako@example.com>", MailServer.Address, "次郎 <jiro@example.com>" }, MailServer.Lines(output));
            // On the wire the To addresses are joined by ", ".
            Assert.Contains("<hanako@example.com>, " + MailServer.Address, Encoding.ASCII.GetString(Assert.Single(MailServer.Inbox())));
        }

        [Fact]
        public void Send_AMailWithoutASubject()
        {
            string output = MailServer.Run(SmtpServer + @"
手紙は送信メール
手紙の宛先を{「{address}」}とする
手紙の本文を「件名なし」とする
鯖へ手紙を送信する
コンソールへ「送信しました」を表示して改行する
");

            // Lines is compared whole, so no other output line may appear.
            Assert.Equal(new[] { "送信しました" }, MailServer.Lines(output));
            Assert.Equal("件名なし", new MailReader(new MemoryStream(Assert.Single(MailServer.Inbox())), false).MainText.TrimEnd());
        }

        [Fact]
        public void Send_TheMailsSenderIsItsFromHeader()
        {
            // From was always the server's 送信者名; the mail's 差出人 was left out.
            MailServer.Run(SmtpServer + @"
手紙は送信メール
手紙の差出人を「花子 <hanako@example.com>」とする
手紙の宛先を{「{address}」}とする
鯖へ手紙を送信する
");

            var mail = new MailReader(new MemoryStream(Assert.Single(MailServer.Inbox())), false);
            Assert.Equal("花子 <hanako@example.com>", mail.HeaderCollection["From"]);
        }

        [Fact]
        public void Send_TheMailsSendDateIsItsDateHeader()
        {
            // Date was always the time of sending; the mail's 送信日 was left out.
            MailServer.Run(SmtpServer + @"
手紙は送信メール
手紙の宛先を{「{address}」}とする
手紙の送信日を「2024/01/02 03:04:05」とする
鯖へ手紙を送信する
");

            // The check stops before the zone offset, which is left unchecked.
            Assert.Contains("Date: Tue, 02 Jan 2024 03:04:05 ", Encoding.ASCII.GetString(Assert.Single(MailServer.Inbox())));
        }

        [Fact]
        public void Send_BodyLinesEndInCrLf()
        {
            // A script's line breaks went out as LF alone, so a line of one dot was not doubled.
            MailServer.Run(SmtpServer + @"
手紙は送信メール
手紙の宛先を{「{address}」}とする
手紙の本文を「a
.
b」とする
鯖へ手紙を送信する
");

            // A lone dot would end the SMTP data unless it was doubled on the wire. Reading back
            // one dot between a and b shows the server removed the doubling and kept every line.
            Assert.EndsWith("\r\n\r\na\r\n.\r\nb\r\n", Encoding.ASCII.GetString(Assert.Single(MailServer.Inbox())));
        }

        /// <summary>
        /// This prefix sets an account but leaves 認証 unset, and prepares a mail without sending it.
        /// </summary>
        const string SmtpWithAccount = SmtpServer + @"
鯖のユーザ名を「{user}」とする
鯖のパスワードを「{password}」とする
手紙は送信メール
手紙の宛先を{「{address}」}とする
手紙の件名を「認証」とする
";

        [Fact]
        public void Send_WithAnAccountButNoAuthSettingTakesCramMd5WhenTheServerOffersIt()
        {
            string output = MailServer.Run(SmtpWithAccount + @"
鯖へ手紙を送信する
コンソールへ「送信しました」を表示して改行する
");

            Assert.Contains("送信しました", output);
            Assert.Contains("with ESMTPA (CRAM-MD5)", Encoding.ASCII.GetString(Assert.Single(MailServer.Inbox())));
        }

        [Fact]
        public void Send_WithAWrongPasswordIsAnErrorTheScriptCatches()
        {
            // Only the password text changes. The failure must be caught by 例外監視, skip 続き and
            // leave the inbox empty.
            string output = MailServer.Run(SmtpWithAccount.Replace("「{password}」", "「wrong」") + @"
例外監視
  鯖へ手紙を送信する
  コンソールへ「続き」を表示して改行する
発生した場合
  コンソールへ「送信できません」を表示して改行する
監視終わり
");

            Assert.Contains("送信できません", output);
            Assert.DoesNotContain("続き", output);
            Assert.Empty(MailServer.Inbox());
        }

        [Fact]
        public void Pop3_ReceivesAndReadsAMailAndSavesItsAttachment()
        {
            MailServer.Deliver(Sample);

            string output = MailServer.Run(Pop3Server + @"
トレイは、箱から受信したもの
コンソールへトレイの件数を表示して改行する
手紙は、トレイの1番目
コンソールへ手紙の件名を表示して改行する
コンソールへ手紙の差出人を表示して改行する
コンソールへ手紙の本文を表示して改行する
添付は、手紙の添付ファイル一覧の1番目
コンソールへ添付のファイル名を表示して改行する
添付を「.」へ保存する
");

            Assert.Equal(new[] { "1", "見積書の送付", "山田太郎 <yamada@example.com>", "これは本文です。", "二行目です。", "見積.txt" }, MailServer.Lines(output));
            // 「.」 resolves to MailServer.Folder, where the saved attachment is read back.
            Assert.Equal("添付の中身", System.IO.File.ReadAllText(Path.Combine(MailServer.Folder, "見積.txt")));
        }

        [Fact]
        public void Pop3_TheTraysListIsReadInTheFullProgram()
        {
            // 受信 gives a 受信メールボックス型, which has no 一覧: x_full.exe called the data plug-in's noun procedure 一覧 (Exception: 動詞「一覧」が見つかりません。).
            MailServer.Deliver(Sample);
            // The script is compiled first, and out _ discards the second result.
            // ChangeExtension(script, null) strips the extension so _full.exe names the full
            // program built beside it.
            string script = Compiler.CompilerTests.Compile("tray", MailServer.Fill(Pop3Server + @"
トレイは、箱から受信したもの
トレイの一覧のすべての一通について繰り返す
  コンソールへ一通の件名を表示して改行する
繰り返し終わり
"), out _);

            Assert.StartsWith("見積書の送付\n", LauncherProcess.RunFile(script, program: Path.ChangeExtension(script, null) + "_full.exe"));
        }

        [Fact]
        public void Pop3_DeletesAMailWhenTheConnectionClosesAfterApop()
        {
            MailServer.Deliver(Sample);

            // A POP3 deletion is committed only when the session ends, so Inbox is empty only
            // after 切断.
            string output = MailServer.Run(Pop3Server + @"
箱のAPOP認証を真とする
箱へ接続する
トレイは、箱から受信したもの
手紙は、トレイの1番目
手紙を削除する
箱から切断する
コンソールへ「削除しました」を表示して改行する
");

            Assert.Contains("削除しました", output);
            Assert.Empty(MailServer.Inbox());
        }

        [Fact]
        public void Pop3_StartTlsWithTheCertificateCheckOffTakesTheServersOwnCertificate()
        {
            MailServer.Deliver(Sample);

            // With 証明書検証 false, STARTTLS accepts the test server's own certificate, and 暗号化通信
            // prints ○ for the encrypted channel.
            string output = MailServer.Run(Pop3Server + @"
箱の暗号化方式をTLSとする
箱の証明書検証を偽とする
箱へ接続する
コンソールへ箱の暗号化通信を表示して改行する
トレイは、箱から受信したもの
コンソールへトレイの1番目の件名を表示して改行する
箱から切断する
");

            Assert.Equal(new[] { "○", "見積書の送付" }, MailServer.Lines(output));
        }

        [Fact]
        public void Imap_ReceivesAndReadsTheInbox()
        {
            MailServer.Deliver(Sample);

            string output = MailServer.Run(ImapServer + @"
受信箱は、箱から受信したもの
コンソールへ受信箱の名前を表示して改行する
コンソールへ受信箱の件数を表示して改行する
手紙は、受信箱の1番目
コンソールへ手紙の件名を表示して改行する
コンソールへ手紙の本文を表示して改行する
");

            Assert.Equal(new[] { "INBOX", "1", "見積書の送付", "これは本文です。", "二行目です。" }, MailServer.Lines(output));
        }

        [Fact]
        public void Imap_ReadsAMailOfAFolderTakenWithoutConnectingFirst()
        {
            MailServer.Deliver(Sample);

            // There is no 接続 step, so both the named folder and the folder list must fetch their
            // mails on their own.
            string output = MailServer.Run(ImapServer + @"
受信箱は、箱から「INBOX」を取得したもの
手紙は、受信箱の1番目
コンソールへ手紙の件名を表示して改行する
一覧は、箱から受信トレイをすべて取得したもの
先頭箱は、一覧の1番目
手紙2は、先頭箱の1番目
コンソールへ手紙2の件名を表示して改行する
");

            Assert.Equal(new[] { "見積書の送付", "見積書の送付" }, MailServer.Lines(output));
        }

        [Fact]
        public void Imap_DeletesAMailAfterAuthenticatePlain()
        {
            MailServer.Deliver(Sample);

            string output = MailServer.Run(ImapServer + @"
箱のクリアテキスト認証を真とする
箱へ接続する
受信箱は、箱から受信したもの
手紙は、受信箱の1番目
手紙を削除する
箱から切断する
コンソールへ「削除しました」を表示して改行する
");

            Assert.Contains("削除しました", output);
            Assert.Empty(MailServer.Inbox());
        }

        /// <summary>Makes a folder on the IMAP server directly, as another mail program would.</summary>
        static void CreateFolder(params string[] path)
        {
            // The folder is made outside any script, before it runs. Assert.True fails the test if
            // connecting or creating returns false, and several path parts make nested folders.
            var client = new ImapClient(new BasicImapLogon(MailServer.User, MailServer.Password), MailServer.Host, MailServer.ImapPort);
            Assert.True(client.Connect());
            Assert.True(client.CreateMailbox(path));
            client.Close();
        }

        [Fact]
        public void Imap_FindsRenamesAndDeletesAFolder()
        {
            CreateFolder("資料");

            string output = MailServer.Run(ImapServer + @"
箱へ接続する
資料箱は、箱から「資料」を取得したもの
コンソールへ資料箱の名前を表示して改行する
資料箱を「古い資料」へ変更する
古い箱は、箱から「古い資料」を取得したもの
コンソールへ古い箱の名前を表示して改行する
古い箱を消す
箱から切断する
");

            Assert.Equal(new[] { "資料", "古い資料" }, MailServer.Lines(output));
            // Maildir keeps folders as dot-named directories, so none left shows the rename and
            // delete reached the server's storage.
            Assert.Empty(Directory.GetDirectories(MailServer.Maildir, ".*"));
        }

        [Fact]
        public void Imap_DeletesAFolderAfterItsSubfolder()
        {
            CreateFolder("親");
            CreateFolder("親", "子");

            string output = MailServer.Run(ImapServer + @"
箱へ接続する
親箱は、箱から「親」を取得したもの
子箱は、親箱のトレイ一覧の1番目
子箱を消す
親箱を消す
一覧は、箱から受信トレイをすべて取得したもの
コンソールへ一覧の個数を表示して改行する
箱から切断する
");

            // Only INBOX is left after the child and then the parent are deleted.
            Assert.Equal(new[] { "1" }, MailServer.Lines(output));
            Assert.Empty(Directory.GetDirectories(MailServer.Maildir, ".*"));
        }

        [Fact]
        public void Imap_ReadsTheMailsOfASubfolderOfAFolderTakenWithoutConnectingFirst()
        {
            CreateFolder("親");
            CreateFolder("親", "子");
            // The mail is appended to the subfolder directly, so it is found only through 親箱's
            // トレイ一覧.
            var client = new ImapClient(new BasicImapLogon(MailServer.User, MailServer.Password), MailServer.Host, MailServer.ImapPort);
            Assert.True(client.Connect());
            Assert.True(client.FindMailbox("親", "子").Append(Sample));
            client.Close();

            // The subfolder held no mails (its mail data was asked for through the connection already closed).
            string output = MailServer.Run(ImapServer + @"
親箱は、箱から「親」を取得したもの
子箱は、親箱のトレイ一覧の1番目
コンソールへ子箱の件数を表示して改行する
手紙は、子箱の1番目
コンソールへ手紙の件名を表示して改行する
");

            Assert.Equal(new[] { "1", "見積書の送付" }, MailServer.Lines(output));
        }

        [Fact]
        public void Imap_ListsTheFolders()
        {
            CreateFolder("資料");

            string output = MailServer.Run(ImapServer + @"
一覧は、箱から受信トレイをすべて取得したもの
コンソールへ一覧の1番目の名前を表示して改行する
コンソールへ一覧の2番目の名前を表示して改行する
");

            // The server's folder order is not fixed. OrderBy on a key that is false only for
            // INBOX puts INBOX first, and it is a stable sort.
            Assert.Equal(new[] { "INBOX", "資料" }, MailServer.Lines(output).OrderBy(name => name != "INBOX"));
        }

        [Fact]
        public void Account_SendsAndReceivesAMail()
        {
            string output = MailServer.Run(Pop3Server + SmtpServer + @"
口座はアカウント
口座の送信サーバを鯖とする
口座の受信サーバを箱とする
手紙は送信メール
手紙の宛先を{「{address}」}とする
手紙の件名を「口座から」とする
手紙の本文を「こんにちは」とする
口座から手紙を送る
トレイは、口座から受信したもの
コンソールへトレイの件数を表示して改行する
");

            Assert.Equal(new[] { "1" }, MailServer.Lines(output));
            var mail = new MailReader(new MemoryStream(Assert.Single(MailServer.Inbox())), false);
            Assert.Equal("口座から", mail.HeaderCollection["Subject"]);
        }

        [Fact]
        public void Account_SendsPopBeforeSmtpAndThenReceives()
        {
            // The POP3 sign-in before sending goes through the account's 受信サーバ 箱.
            string output = MailServer.Run(Pop3Server + SmtpServer + @"
鯖のPopBeforeSMTPを真とする
口座はアカウント
口座の送信サーバを鯖とする
口座の受信サーバを箱とする
手紙は送信メール
手紙の宛先を{「{address}」}とする
手紙の件名を「先にPOP」とする
口座から手紙を送る
トレイは、口座から受信したもの
コンソールへトレイの1番目の件名を表示して改行する
");

            Assert.Equal(new[] { "先にPOP" }, MailServer.Lines(output));
        }

        [Fact]
        public void Send_PopBeforeSmtpWithoutAnAccountSignsInToPop3OnTheSmtpHost()
        {
            // Without an account there was no POP3 server: #901 (NullReferenceException). Here POP3 is not on the host's port 110.
            string output = MailServer.Run(SmtpWithAccount + @"
鯖のPopBeforeSMTPを真とする
例外監視
  鯖へ手紙を送信する
発生した場合
  コンソールへエラー情報のメッセージを表示して改行する
監視終わり
");

            // The POP3 sign-in fails, so sending stops with this message and nothing reaches the
            // inbox.
            Assert.StartsWith("送信メールサーバへ接続できませんでした", MailServer.Lines(output)[0]);
            Assert.Empty(MailServer.Inbox());
        }

        [Fact]
        public void Eml_ReadsAMailFile()
        {
            // Beside puts 見積.eml next to the script so the relative name finds it.
            string output = MailServer.Run(@"
手紙は、メール管理で「見積.eml」から読み込んだもの
コンソールへ手紙の件名を表示して改行する
コンソールへ手紙の差出人を表示して改行する
コンソールへ手紙の本文を表示して改行する
", MailServer.Beside("見積.eml", Sample));

            Assert.Equal(new[] { "見積書の送付", "山田太郎 <yamada@example.com>", "これは本文です。", "二行目です。" }, MailServer.Lines(output));
        }

        [Fact]
        public void Eml_ParsesAMailFromTextAndSavesItsData()
        {
            // 保存 wrote an empty file: the bytes were read from the end of the stream the parser had read.
            string output = MailServer.Run(@"
手紙は、メール管理で「Subject: =?UTF-8?B?6KaL56mN?=」を解析したもの
コンソールへ手紙の件名を表示して改行する
手紙を「解析.eml」へ保存する
");

            Assert.Equal(new[] { "見積" }, MailServer.Lines(output));
            // The saved file must hold exactly the parsed text, not an empty file.
            Assert.Equal("Subject: =?UTF-8?B?6KaL56mN?=", System.IO.File.ReadAllText(Path.Combine(MailServer.Folder, "解析.eml")));
        }

        [Fact]
        public void WrongPassword_IsAnErrorTheScriptCatches()
        {
            // The later assignment overrides the password the Pop3Server block set.
            string output = MailServer.Run(Pop3Server + @"
箱のパスワードを「wrong」とする
例外監視
  トレイは、箱から受信したもの
  コンソールへ「続き」を表示して改行する
発生した場合
  コンソールへ「受信できません」を表示して改行する
監視終わり
");

            Assert.Contains("受信できません", output);
            Assert.DoesNotContain("続き", output);
        }
    }
}
