using Mail.Transport;

namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// Sends nothing and reads the server greeting, exposed as ProbeResult.
	/// </summary>
	internal class PopGreetingCommand : POP3CommandBase, IProbeResult
	{
		private string greeting;

		public string ProbeResult
		{
			get { return greeting; }
		}

		public PopGreetingCommand()
			: base(false)
		{
		}

		protected override bool Execute()
		{
			greeting = SendCommand(null);
			return IsOk(greeting);
		}
	}
}
