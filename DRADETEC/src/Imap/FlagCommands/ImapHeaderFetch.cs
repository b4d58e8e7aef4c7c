using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// UID FETCH BODY.PEEK[HEADER]: reads the header of a message without setting \Seen.
	/// </summary>
	internal class ImapHeaderFetch : ImapSessionBase {
		private readonly MailData_Imap mail;

		public ImapHeaderFetch(MailData_Imap mail) : base(false, true) {
			this.mail = mail;
		}

		/// <summary>
		/// The header bytes, readable as soon as the literal has arrived (before the tagged
		/// reply); null when none came.
		/// </summary>
		internal byte[] adu {
			get { return this.binaryParts.Count == 0 ? null : this.binaryParts[0].ToArray(); }
		}

		protected override void Execute() {
			this.SendCommand("UID FETCH " + this.mail.UID + " BODY.PEEK[HEADER]");
		}
	}
}
