/*
 * Adds or removes message flags with IMAP UID STORE. Each class also accepts a single
 * MailData_Imap, which is wrapped in a one-element array and passed to the array constructor. The
 * base class receives the flags and the mail data, and calls BuildFlagCommand with a set string
 * and the flags. GetIMAPResult gets the finished command text.
 */
using System;

namespace Imap.FlagCommands
{
    /// <summary>
    /// フラグ追加
    /// </summary>
    class AddFlagsCommand : ImapFlagsResult
    {
        /// <param name="message">フラグ</param>
        /// <param name="mailaddress">取得ID</param>
        public AddFlagsCommand(string[] message, DRADETEC.Net.MailData_Imap mailaddress)
            : this(message, new DRADETEC.Net.MailData_Imap[] { mailaddress })
        {
        }
        /// <param name="message">フラグ</param>
        /// <param name="mailaddress">取得ID</param>
        public AddFlagsCommand(string[] message, DRADETEC.Net.MailData_Imap[] mailaddress)
            : base(message,mailaddress)
        {
        }

        /// <summary>
        /// The flags are joined with single spaces inside parentheses. For example, set "12" with
        /// {"\\Seen", "\\Flagged"} gives "UID STORE 12 +FLAGS (\\Seen \\Flagged)". An empty array
        /// gives "()".
        /// </summary>
        protected override string BuildFlagCommand(string set , string[] Flags) 
        {
            return this.GetIMAPResult(string.Format("UID STORE {0} +FLAGS ({1})", set, string.Join(" ", Flags)));
        }
    }

    /// <summary>
    /// フラグ削除
    /// </summary>
    class RemoveFlagsCommand : ImapFlagsResult
    {
        /// <param name="message">フラグ</param>
        /// <param name="mailaddress">取得ID</param>
        public RemoveFlagsCommand(string[] message, DRADETEC.Net.MailData_Imap mailaddress)
            : this(message, new DRADETEC.Net.MailData_Imap[] { mailaddress })
        {
        }
        /// <param name="message">フラグ</param>
        /// <param name="mailaddress">取得ID</param>
        public RemoveFlagsCommand(string[] message, DRADETEC.Net.MailData_Imap[] mailaddress)
            : base(message,mailaddress)
        {
        }

        protected override string BuildFlagCommand(string set, string[] Flags) {
            // This is the same as the add form except for "-FLAGS", which removes the listed flags
            // from each message in the set.
            return this.GetIMAPResult(string.Format("UID STORE {0} -FLAGS ({1})", set, string.Join(" ", Flags)));
        }
    }
}
