using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Landero.Tests.Mail
{
    /// <summary>The tests share one mailbox on the servers of tests/servers/start-mail.sh, so they run one at a time.</summary>
    [CollectionDefinition("Mail", DisableParallelization = true)]
    public class MailCollection
    {
    }

    /// <summary>
    /// The local mail servers, from the same settings as tests/servers/start-mail.sh (with its defaults),
    /// and the test account's Maildir that dovecot serves.
    /// </summary>
    internal static class MailServer
    {
        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        public static readonly string Host = Setting("LANDERO_MAIL_HOST", "127.0.0.1");
        public static readonly int SmtpPort = int.Parse(Setting("LANDERO_SMTP_PORT", "10025"));
        public static readonly int Pop3Port = int.Parse(Setting("LANDERO_POP3_PORT", "10110"));
        public static readonly int ImapPort = int.Parse(Setting("LANDERO_IMAP_PORT", "10143"));
        public static readonly string User = Setting("LANDERO_MAIL_USER", "taro");
        public static readonly string Password = Setting("LANDERO_MAIL_PASSWORD", "secret");
        public static readonly string Address = User + "@example.com";
        public static readonly string Maildir = Path.Combine(Setting("LANDERO_MAIL_DIR", "/tmp/landero-mail"), "maildir", User);

        /// <summary>The script with {host} {smtp} {pop3} {imap} {user} {password} {address} filled in.</summary>
        public static string Fill(string script) => script
            .Replace("{host}", Host).Replace("{smtp}", SmtpPort.ToString()).Replace("{pop3}", Pop3Port.ToString())
            .Replace("{imap}", ImapPort.ToString()).Replace("{user}", User).Replace("{password}", Password)
            .Replace("{address}", Address);

        /// <summary>The folder of the script Run ran last.</summary>
        public static string Folder;

        /// <summary>Runs the filled-in script with the Launcher in a folder that also holds the given files.</summary>
        public static string Run(string script, params KeyValuePair<string, byte[]>[] files)
        {
            var folder = Folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (var file in files) File.WriteAllBytes(Path.Combine(folder, file.Key), file.Value);
            var path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, Fill(script), new UTF8Encoding(false));
            return LauncherProcess.RunFile(path, null, 30);
        }

        /// <summary>A file to put beside the script.</summary>
        public static KeyValuePair<string, byte[]> Beside(string name, byte[] data) => new KeyValuePair<string, byte[]>(name, data);

        /// <summary>A test mail of the Data folder beside these tests.</summary>
        public static byte[] Sample(string name) => File.ReadAllBytes(Path.Combine(LauncherProcess.Root, "tests", "Landero.Tests", "Mail", "Data", name));

        /// <summary>Empties the account's mailbox (INBOX and its folders). start-mail.sh made the folders, owned by the servers' user.</summary>
        public static void Clear()
        {
            foreach (var sub in new[] { "new", "cur" })
            {
                var dir = Path.Combine(Maildir, sub);
                if (Directory.Exists(dir)) foreach (var file in Directory.GetFiles(dir)) File.Delete(file);
            }
            foreach (var folder in Directory.GetDirectories(Maildir, ".*")) Directory.Delete(folder, true);
        }

        /// <summary>Puts a mail into INBOX as the SMTP server does.</summary>
        public static void Deliver(byte[] mail)
        {
            var name = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "." + Guid.NewGuid().ToString("N") + ".test";
            File.WriteAllBytes(Path.Combine(Maildir, "tmp", name), mail);
            File.Move(Path.Combine(Maildir, "tmp", name), Path.Combine(Maildir, "new", name));
        }

        /// <summary>The mails in INBOX, as raw bytes.</summary>
        public static byte[][] Inbox() => new[] { "new", "cur" }
            .Select(sub => Path.Combine(Maildir, sub)).Where(Directory.Exists)
            .SelectMany(Directory.GetFiles).Select(File.ReadAllBytes).ToArray();

        /// <summary>The output's lines, without the X warning WinForms may write to stderr under xvfb.</summary>
        public static string[] Lines(string output) => output.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
            .Where(line => line != "Could not set X locale modifiers").ToArray();
    }
}
