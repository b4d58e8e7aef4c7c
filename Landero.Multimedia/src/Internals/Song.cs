namespace Internals
{
	/// <summary>
	/// One part of a score, turned into its events in playing order.
	/// </summary>
	internal class Song
	{
		private readonly ScalableBase[] events;

		internal Song(ScalableBase[] events)
		{
			this.events = events;
		}

		public ScalableBase[] Play()
		{
			return events;
		}
	}
}
