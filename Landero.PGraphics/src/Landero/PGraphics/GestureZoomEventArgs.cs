using System;

namespace Landero.PGraphics
{
	/// <summary>
	/// A pinch: the distance between the fingers now divided by the distance at the last report.
	/// </summary>
	public class GestureZoomEventArgs : EventArgs
	{
		public GestureZoomEventArgs(double zoomFactor)
		{
			ZoomFactor = zoomFactor;
		}

		public double ZoomFactor { get; }
	}
}
