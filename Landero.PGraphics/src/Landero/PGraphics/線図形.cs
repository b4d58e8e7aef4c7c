/*
 * Draws a straight open line between two points held in the base points array, with its own start
 * and end cap shapes. Render puts those caps on the pen only for the base drawing and then
 * restores the pen's caps.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// 始点から終点まで引く直線の図形です。
	/// </summary>
	public class 線図形 : キャンバス図形
	{
		private 線形状 startCap = 線形状.標準;
		private 線形状 endCap = 線形状.標準;

		public 線図形(ICanvasContainer parent) : base(parent)
		{
			// The array holds two points from the start, both (0,0), so 始点 and 終点 can index
			// points[0] and points[1] at once.
			SetPoints(new Point[2]);
		}

		internal override bool Closed
		{
			get
			{
				return false;
			}
		}

		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLine(points[0], points[1]);
			return path;
		}

		/// <summary>
		/// The line's own end shapes are put on the pen while it draws, so a pen shared with
		/// other shapes keeps its own.
		/// </summary>
		[除外]
		public override void Render(Graphics g, Point offset, float parentZoom)
		{
			if (fude == null)
			{
				base.Render(g, offset, parentZoom);
				return;
			}
			Pen pen = fude.Pen;
			LineCap penStart = pen.StartCap;
			LineCap penEnd = pen.EndCap;
			// The cast passes the numeric value of 線形状 straight through as a LineCap.
			pen.StartCap = (LineCap)startCap;
			pen.EndCap = (LineCap)endCap;
			base.Render(g, offset, parentZoom);
			pen.StartCap = penStart;
			pen.EndCap = penEnd;
		}

		public Point 始点
		{
			get
			{
				return points[0];
			}
			set
			{
				// Builds a new two-point array that keeps the other end, instead of editing points
				// in place.
				SetPoints(new Point[] { value, points[1] });
				parent.AutoRedraw();
			}
		}

		public Point 終点
		{
			get
			{
				return points[1];
			}
			set
			{
				SetPoints(new Point[] { points[0], value });
				parent.AutoRedraw();
			}
		}

		[説明("線の始点の形")]
		public 線形状 始点形状
		{
			get
			{
				return startCap;
			}
			set
			{
				startCap = value;
				parent.AutoRedraw();
			}
		}

		[説明("線の終点の形")]
		public 線形状 終点形状
		{
			get
			{
				return endCap;
			}
			set
			{
				endCap = value;
				parent.AutoRedraw();
			}
		}

		[説明("図形を複製します")]
		[自分を]
		public override キャンバス図形 複製()
		{
			線図形 copy = new 線図形(parent);
			copy.Copy(this);
			copy.startCap = startCap;
			copy.endCap = endCap;
			return copy;
		}
	}
}
