using System.IO;
using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// APPEND: stores a message in a mailbox. The message goes as a literal after the server's
	/// continuation request; DataForwarded reports the upload.
	/// </summary>
	internal class AppendCommand : ImapSessionBase {
		private readonly Mailbox mailbox;
		private readonly string[] flags;
		private readonly Stream stream;

		public AppendCommand(Mailbox mailbox, string[] flags, Stream stream) : base(false, true) {
			this.mailbox = mailbox;
			this.flags = flags;
			this.stream = stream;
		}

		protected override void Execute() {
			this.responseMatcher = text => text.StartsWith("+");
			string flagList = this.flags.Length == 0 ? string.Empty : " (" + string.Join(" ", this.flags) + ")";
			string response = this.SendCommand("APPEND " + Quote(this.mailbox.EncodeName) + flagList + " {" + this.stream.Length + "}");
			if (this.jf || !response.StartsWith("+")) {
				this.CheckNo(response);
				this.jf = true;
				return;
			}
			response = this.SendStream(this.stream);
			this.CheckNo(response);
		}
	}
}
