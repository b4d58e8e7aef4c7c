namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// TOP n 0: the header of one message.
	/// </summary>
	internal class RetrHeaderCommand : POP3CommandBase
	{
		private readonly int id;

		public RetrHeaderCommand(int id)
			: base(false)
		{
			this.id = id;
		}

		protected override bool Execute()
		{
			return IsOk(SendCommand("TOP " + id + " 0")) && ReadMultiLine() != null;
		}
	}
}
