/*
 * Draws an open cardinal spline through the points list in order; with fewer than two points the
 * path stays empty. The points property clones on get and set, turns null into an empty list, and
 * asks the parent to redraw.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// 座標一覧の点を順に通る滑らかな曲線の図形です。
	/// </summary>
	public class 曲線図形 : キャンバス図形
	{
		public 曲線図形(ICanvasContainer parent) : base(parent)
		{
			SetPoints(new Point[0]);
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
			if (points.Length >= 2)
			{
				path.AddCurve(points);
			}
			return path;
		}

		[説明("図形を作る点の座標の一覧")]
		public Point[] 座標一覧
		{
			get
			{
				return (Point[])points.Clone();
			}
			set
			{
				SetPoints(value == null ? new Point[0] : (Point[])value.Clone());
				parent.AutoRedraw();
			}
		}

		[説明("図形を複製します")]
		[自分を]
		public override キャンバス図形 複製()
		{
			曲線図形 copy = new 曲線図形(parent);
			copy.Copy(this);
			return copy;
		}
	}
}
