using System;

namespace Landero.PGraphics
{
	/// <summary>
	/// A pan: how far the fingers moved since the last report, in pixels.
	/// </summary>
	public class GesturePanEventArgs : EventArgs
	{
		public GesturePanEventArgs(int deltaX, int deltaY)
		{
			DeltaX = deltaX;
			DeltaY = deltaY;
		}

		public int DeltaX { get; }

		public int DeltaY { get; }
	}
}
