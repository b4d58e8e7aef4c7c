using DRADETEC.Net;

namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// Runs the logon exchange: IPopLogon turns each server reply, starting from the greeting,
	/// into the next command until it reports the end.
	/// </summary>
	internal class PopLogonCommand : POP3CommandBase
	{
		private readonly IPopLogon logon;
		private readonly string greeting;

		public PopLogonCommand(IPopLogon logon, string greeting)
			: base(false)
		{
			this.logon = logon;
			this.greeting = greeting;
		}

		protected override bool Execute()
		{
			string response = greeting;
			string command;
			while (logon.Connection(response, out command))
			{
				response = SendCommand(command);
				if (response == null)
				{
					return false;
				}
			}
			return logon.Logon;
		}
	}
}
