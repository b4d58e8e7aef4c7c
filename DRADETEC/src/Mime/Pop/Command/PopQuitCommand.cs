using DRADETEC.Net;

namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// Ends the session with the commands IPopLogon.Exit gives (QUIT), which also makes the
	/// server carry out the DELE commands of the session.
	/// </summary>
	internal class PopQuitCommand : POP3CommandBase
	{
		private readonly IPopLogon logon;

		public PopQuitCommand(IPopLogon logon)
			: base(false)
		{
			this.logon = logon;
		}

		protected override bool Execute()
		{
			string response = null;
			string command;
			bool more;
			do
			{
				more = logon.Exit(response, out command);
				response = SendCommand(command);
			}
			while (more && response != null);
			return IsOk(response);
		}
	}
}
