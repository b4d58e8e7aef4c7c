/*
 * Builds IMAP UID STORE commands that change flags on one or more mails. The single-mail
 * constructors wrap the mail in a one-element array, and all constructors hand the flags and mails
 * to ImapStoreCommand. Only AddFlagsCommand supplies its own BuildCommand.
 */
using System;
using DRADETEC.Net.SearchKey;
using DRADETEC.Net;

namespace Imap.Flags
{
  /// <summary>
  /// IMAPの選択したメールにフラグを追加するコマンド
  /// </summary>
  internal class AddFlagsCommand : ImapStoreCommand
  {
    public AddFlagsCommand(string[] flags, MailData_Imap mail)
      : this(flags, new MailData_Imap[] { mail })
    { }

    public AddFlagsCommand(string[] flags, MailData_Imap[] mails)
      : base(flags, mails)
    {

    }

    protected override string BuildCommand(string uidIndex, string[] flags)
    {
      // Flags are joined with spaces inside parentheses. For example, uidIndex "5" with flags
      // \Seen and \Flagged gives UID STORE 5 +FLAGS (\Seen \Flagged), which is then passed to
      // StoreCommand.
      return StoreCommand(String.Format("UID STORE {0} +FLAGS ({1})", uidIndex, String.Join(" ", flags)));
    }
  }

  internal class SetFlagsCommand : ImapStoreCommand
  {
    public SetFlagsCommand(string[] flags, MailData_Imap mail)
      : this(flags, new MailData_Imap[] { mail })
    { }

    public SetFlagsCommand(string[] flags, MailData_Imap[] mails)
      : base(flags, mails)
    {

    }
  }
}
