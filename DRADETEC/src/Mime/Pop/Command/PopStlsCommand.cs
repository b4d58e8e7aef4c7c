namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// STLS: asks the server to begin TLS; the connection is switched by the caller.
	/// </summary>
	internal class PopStlsCommand : POP3CommandBase
	{
		public PopStlsCommand()
			: base(false)
		{
		}

		protected override bool Execute()
		{
			return IsOk(SendCommand("STLS"));
		}
	}
}
