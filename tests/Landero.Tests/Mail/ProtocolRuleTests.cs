/*
 * Runs the SMTP, POP3 and IMAP clients against the local servers and checks the results in the
 * account's Maildir directly. Each test starts from an empty mailbox. SMTP tests send through the
 * client and read the stored file back. POP3 tests drop a file into the Maildir and fetch it
 * through the client. IMAP tests cover logon, TLS certificate refusal, and folder create, rename
 * and delete, including the on-disk folder name.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DRADETEC.Net;
using DRADETEC.Writer;
using Xunit;

namespace Landero.Tests.Mail
{
    /// <summary>The SMTP, POP3 and IMAP clients of DRADETEC against the servers of start-mail.sh.</summary>
    [Collection("Mail")]
    public class ProtocolRuleTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so the mailbox is cleared before each one.
        /// The Mail collection keeps these tests from running in parallel.
        /// </summary>
        public ProtocolRuleTests() => MailServer.Clear();

        /// <summary>
        /// A minimal header block followed directly by the body. No line ending is added after the
        /// body, so the caller controls every byte.
        /// </summary>
        static byte[] RawMail(string body) => Encoding.ASCII.GetBytes(
            "From: hanako@example.com\r\nTo: " + MailServer.Address + "\r\nSubject: raw\r\n\r\n" + body);

        [Theory]
        [InlineData("login")]
        [InlineData("plain")]
        public void Smtp_AuthenticatesAndDotStuffsLinesThatStartWithADot(string mechanism)
        {
            // Picks the SMTP AUTH mechanism from the test data. Both use the same account
            // credentials.
            ISmtpLogon logon = mechanism == "login" ? (ISmtpLogon)new AuthLogin(MailServer.User, MailServer.Password) : new AuthPlain(MailServer.User, MailServer.Password);
            var client = new SmtpClient(MailServer.Host, MailServer.SmtpPort, logon);
            var writer = new MailWriter();
            writer.FromAddress = MailServer.Address;
            writer.ToAddressList.Add(MailServer.Address);
            // A line holding only a dot would end DATA early unless the client doubles leading
            // dots and the server strips them again. The "..two" line checks that the doubling is
            // undone only once.
            writer.MainPart = new TextPart("one\r\n.\r\n..two");
            writer.Headers.Add("Subject", mechanism);

            Assert.True(client.Connect());
            client.SendMail(writer);
            client.Close();

            // Single fails unless exactly one mail arrived. Inbox reads both the new and cur
            // folders.
            var mail = Encoding.ASCII.GetString(Assert.Single(MailServer.Inbox()));
            Assert.Contains("\nSubject: " + mechanism, mail);
            // The blank line pins the body to the start, right after the headers, and it must
            // match the text given to the writer exactly.
            Assert.Contains("\r\n\r\none\r\n.\r\n..two", mail);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Pop_LogsOnWithUserPassOrApopAndGivesTheMailWithDotsUnstuffed(bool apop)
        {
            var raw = RawMail("one\r\n.two\r\n..three\r\n");
            // Written straight into the Maildir, bypassing SMTP. The POP3 server must dot-stuff
            // the lines on the way out, and the client must unstuff them.
            MailServer.Deliver(raw);
            IPopLogon logon = apop ? (IPopLogon)new APopLogon(MailServer.User, MailServer.Password) : new BasicPopLogon(MailServer.User, MailServer.Password);
            var client = new PopClient(logon, MailServer.Host, MailServer.Pop3Port);

            Assert.True(client.Connect());
            var data = Assert.Single(client.MailDatas);
            // ReadBody must succeed before DataStream holds the mail's bytes.
            Assert.True(data.ReadBody());
            var received = new MemoryStream();
            data.DataStream.CopyTo(received);
            client.Close();

            // The reported length and the received text must both equal the delivered bytes. A dot
            // left doubled, or one stripped too many, would change both.
            Assert.Equal(raw.Length, data.Length);
            Assert.Equal(Encoding.ASCII.GetString(raw), Encoding.ASCII.GetString(received.ToArray()));
        }

        [Fact]
        public void Pop_WrongPasswordDoesNotLogOn()
        {
            var client = new PopClient(new BasicPopLogon(MailServer.User, "wrong"), MailServer.Host, MailServer.Pop3Port);

            Assert.False(client.Connect());
            // A refused password leaves the client disconnected as well as returning false.
            Assert.False(client.Connected);
        }

        [Theory]
        [InlineData("login", true)]
        [InlineData("plain", true)]
        [InlineData("cram-md5", true)]
        [InlineData("cram-md5", false)]
        public void Imap_LogsOnWithEachMechanismOnlyWithTheRightPassword(string mechanism, bool rightPassword)
        {
            // Only cram-md5 is also tried with a wrong password. It must then fail while the right
            // one succeeds.
            var password = rightPassword ? MailServer.Password : "wrong";
            IImapLogon logon = mechanism == "login" ? new BasicImapLogon(MailServer.User, password)
                : mechanism == "plain" ? (IImapLogon)new AuthPlainImapLogon(MailServer.User, password)
                : new AuthCramMd5ImapLogon(MailServer.User, password);
            var client = new ImapClient(logon, MailServer.Host, MailServer.ImapPort);

            Assert.Equal(rightPassword, client.Connect());
            client.Close();
        }

        [Fact]
        public void Imap_ConnectsAgainOnTheSameClientAfterARefusedCertificate()
        {
            var client = new ImapClient(new BasicImapLogon(MailServer.User, MailServer.Password), MailServer.Host, MailServer.ImapPort);
            client.AuthenticationProtocol = AuthenticationProtocols.TLS;
            bool accept = false;
            // The lambda captures the local accept, so setting it to true below changes what the
            // handler answers on the next Connect.
            client.CertificateValidation += (sender, e) => e.Cancel = !accept;

            // The first Connect over TLS is refused by the handler. The same client must then
            // connect normally, without being recreated.
            Assert.False(client.Connect());
            accept = true;
            Assert.True(client.Connect());
            client.Close();
        }

        [Fact]
        public void Imap_CreatesListsRenamesAndDeletesEvenTheSelectedJapaneseFolderInModifiedUtf7()
        {
            var client = new ImapClient(new BasicImapLogon(MailServer.User, MailServer.Password), MailServer.Host, MailServer.ImapPort);
            Assert.True(client.Connect());
            try
            {
                Assert.True(client.CreateMailbox("日本語"));
                // The folder is stored as a dot-prefixed directory named in modified UTF-7, so the
                // test checks the on-disk name as well as the listing.
                Assert.True(Directory.Exists(Path.Combine(MailServer.Maildir, ".&ZeVnLIqe-")));
                Assert.Contains("日本語", client.GetMailBox().Select(box => box.Name));

                Assert.True(client.FindMailbox("日本語").Rename("受信箱2"));
                // Refresh comes before each listing that must show a rename or delete.
                client.Refresh();
                Assert.Contains("受信箱2", client.GetMailBox().Select(box => box.Name));
                Assert.DoesNotContain("日本語", client.GetMailBox().Select(box => box.Name));

                var renamed = client.FindMailbox("受信箱2");
                // MailDatas is read before Delete, so Delete runs on a folder that has just been
                // opened. The new folder must also hold no mail.
                Assert.Empty(renamed.MailDatas);
                Assert.True(renamed.Delete());
                client.Refresh();
                // Clear removes every dot-folder before each test, so after the delete only INBOX
                // can remain.
                Assert.Equal(new[] { "INBOX" }, client.GetMailBox().Select(box => box.Name));
            }
            finally
            {
                // Closing in finally releases the IMAP session even when an assertion fails
                // partway.
                client.Close();
            }
        }

        [Fact]
        public void Imap_CreatesAFolderWhoseNameHasACharacterOutsideIso2022Jp()
        {
            var client = new ImapClient(new BasicImapLogon(MailServer.User, MailServer.Password), MailServer.Host, MailServer.ImapPort);
            Assert.True(client.Connect());
            try
            {
                // é is not in ISO-2022-JP, so the name must be encoded from Unicode to reach the
                // expected modified UTF-7 directory.
                Assert.True(client.CreateMailbox("Café"));
                Assert.True(Directory.Exists(Path.Combine(MailServer.Maildir, ".Caf&AOk-")));
                Assert.Contains("Café", client.GetMailBox().Select(box => box.Name));
            }
            finally
            {
                client.Close();
            }
        }
    }
}
