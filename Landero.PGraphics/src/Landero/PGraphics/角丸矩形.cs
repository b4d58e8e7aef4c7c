/*
 * Draws a rectangle whose corners are quarter circles of a set radius, clamped so the arcs fit the
 * shorter side. The radius setter redraws, and the duplicate carries the radius over.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// 角の丸い四角形の図形です。
	/// </summary>
	public class 角丸矩形 : キャンバス図形
	{
		private int radius = 10;

		public 角丸矩形(ICanvasContainer parent) : base(parent)
		{
		}

		/// <summary>
		/// Each corner is a quarter circle of this radius, at most half the shorter side.
		/// </summary>
		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			// Arc diameter. With radius 10 on a 60×15 box it is min(20, 15) = 15.
			int d = Math.Min(radius * 2, Math.Min(size.Width, size.Height));
			// A zero or negative radius, or a size with no width or height, falls back to square
			// corners.
			if (d <= 0)
			{
				path.AddRectangle(new Rectangle(location, size));
				return path;
			}
			int right = location.X + size.Width;
			int bottom = location.Y + size.Height;
			// Arcs go clockwise from the top-left, and AddArc joins each to the last with a
			// straight edge.
			path.AddArc(location.X, location.Y, d, d, 180, 90);
			path.AddArc(right - d, location.Y, d, d, 270, 90);
			path.AddArc(right - d, bottom - d, d, d, 0, 90);
			path.AddArc(location.X, bottom - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}

		[説明("角を丸める円の半径")]
		public int 角の半径
		{
			get
			{
				return radius;
			}
			set
			{
				radius = value;
				parent.AutoRedraw();
			}
		}

		[説明("図形を複製します")]
		[自分を]
		public override キャンバス図形 複製()
		{
			角丸矩形 copy = new 角丸矩形(parent);
			copy.Copy(this);
			copy.radius = radius;
			return copy;
		}
	}
}
