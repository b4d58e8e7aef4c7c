using DRADETEC.Net;

namespace Imap.FlagCommands {
	/// <summary>
	/// Runs several sessions in order as one queue entry, so no other command comes between
	/// them (for example SELECT then FETCH). It stops at the first session that fails.
	/// </summary>
	internal class CompoundCommand : ImapSessionBase {
		private readonly ImapSessionBase[] commands;

		public CompoundCommand(bool runAsync, bool trackState, ImapSessionBase[] commands) : base(runAsync, trackState) {
			this.commands = commands;
		}

		protected override void Execute() {
			MessageSendHandler sended = delegate(object sender, MessageArgs e) { this.SendMessage(e); };
			MessageReceiveHandler received = delegate(object sender, MessageArgs e) { this.jk(e); };
			foreach (ImapSessionBase command in this.commands) {
				this.CopySettingsTo(command);
				command.Sended += sended;
				command.Received += received;
				try {
					command.Send(this.abh, this.abi);
				}
				finally {
					command.Sended -= sended;
					command.Received -= received;
				}
				if (command.Error) {
					this.jf = true;
					this.NO = command.NO;
					return;
				}
			}
		}
	}
}
