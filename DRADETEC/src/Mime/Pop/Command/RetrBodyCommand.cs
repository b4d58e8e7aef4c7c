namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// RETR n: one whole message.
	/// </summary>
	internal class RetrBodyCommand : POP3CommandBase
	{
		private readonly int id;

		public RetrBodyCommand(int id)
			: base(false)
		{
			this.id = id;
		}

		protected override bool Execute()
		{
			return IsOk(SendCommand("RETR " + id)) && ReadMultiLine() != null;
		}
	}
}
