namespace Internals
{
	/// <summary>
	/// One event of a song. The duration is in beats (a quarter note is 1); events that only
	/// change a setting last 0 and are applied at once by the player.
	/// </summary>
	internal abstract class ScalableBase
	{
		private float duration;

		protected ScalableBase(float duration)
		{
			this.duration = duration;
		}

		public float Duration()
		{
			return duration;
		}

		/// <summary>
		/// Used by ties and prolongation marks.
		/// </summary>
		internal void Extend(float length)
		{
			duration += length;
		}

		/// <summary>
		/// A repeat plays copies, so ties and tuplets that change one pass leave the others alone.
		/// </summary>
		internal ScalableBase Copy()
		{
			return (ScalableBase)MemberwiseClone();
		}

		/// <summary>
		/// Used by tuplets, which squeeze their events into the length written after them.
		/// </summary>
		internal void Scale(float factor)
		{
			duration *= factor;
		}
	}
}
