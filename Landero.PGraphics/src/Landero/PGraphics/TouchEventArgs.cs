using System;

namespace Landero.PGraphics
{
	/// <summary>
	/// One touch point: its position in client coordinates and the number that follows the same
	/// finger from down to up.
	/// </summary>
	public class TouchEventArgs : EventArgs
	{
		public TouchEventArgs(int id, int locationX, int locationY)
		{
			Id = id;
			LocationX = locationX;
			LocationY = locationY;
		}

		public int Id { get; }

		public int LocationX { get; }

		public int LocationY { get; }
	}
}
