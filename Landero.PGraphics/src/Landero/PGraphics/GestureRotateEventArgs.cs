using System;

namespace Landero.PGraphics
{
	/// <summary>
	/// A two-finger turn: the angle turned in degrees and the point turned around, in client
	/// coordinates.
	/// </summary>
	public class GestureRotateEventArgs : EventArgs
	{
		public GestureRotateEventArgs(double angle, int centerX, int centerY)
		{
			Angle = angle;
			CenterX = centerX;
			CenterY = centerY;
		}

		public double Angle { get; }

		public int CenterX { get; }

		public int CenterY { get; }
	}
}
