using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// UID FETCH BODY.PEEK[]: reads a whole message without setting \Seen.
	/// </summary>
	internal class ImapBodyFetch : ImapSessionBase {
		private readonly MailData_Imap mail;

		public ImapBodyFetch(MailData_Imap mail) : base(false, true) {
			this.mail = mail;
		}

		/// <summary>
		/// The message bytes, readable as soon as the literal has arrived (before the tagged
		/// reply); null when none came.
		/// </summary>
		internal byte[] adt {
			get { return this.binaryParts.Count == 0 ? null : this.binaryParts[0].ToArray(); }
		}

		protected override void Execute() {
			this.SendCommand("UID FETCH " + this.mail.UID + " BODY.PEEK[]");
		}
	}
}
