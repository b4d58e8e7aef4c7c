/*
 * Draws a closed polygon through the points list, which starts empty. The property getter and
 * setter both clone the array, so a caller's array is never the one the shape holds. A null value
 * becomes an empty list.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// 座標一覧の点を頂点とする多角形の図形です。
	/// </summary>
	public class 多角形図形 : キャンバス図形
	{
		public 多角形図形(ICanvasContainer parent) : base(parent)
		{
			SetPoints(new Point[0]);
		}

		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			// Two points make a line; fewer make nothing.
			if (points.Length >= 3)
			{
				path.AddPolygon(points);
			}
			else if (points.Length == 2)
			{
				path.AddLines(points);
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
			多角形図形 copy = new 多角形図形(parent);
			copy.Copy(this);
			return copy;
		}
	}
}
