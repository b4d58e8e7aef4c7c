namespace Landero.WinControl
{
	/// <summary>
	/// The progress shown on a window's taskbar button; タスクバープログレス状態 names its states.
	/// </summary>
	public static class TaskbarProgress
	{
		/// <summary>
		/// The taskbar's progress states, with the values Windows gives them (TBPFLAG).
		/// </summary>
		public enum TaskbarStates
		{
			NoProgress = 0,
			Indeterminate = 0x1,
			Normal = 0x2,
			Error = 0x4,
			Paused = 0x8
		}
	}
}
