namespace DRADETEC.Pop.Command
{
	/// <summary>
	/// DELE n: marks one message for deletion when the session ends.
	/// </summary>
	internal class DeleCommand : POP3CommandBase
	{
		private readonly int id;

		public DeleCommand(int id, bool async)
			: base(async)
		{
			this.id = id;
		}

		protected override bool Execute()
		{
			return IsOk(SendCommand("DELE " + id));
		}
	}
}
