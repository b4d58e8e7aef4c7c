using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Landero.PGraphics
{
	/// <summary>
	/// A shape kept by a canvas (キャンバス or 子キャンバス), drawn by it on every repaint and found
	/// by it under a click point. Positions are in the parent's unscaled units: the parent draws a
	/// value v at offset + v × zoom. A shape made of points (line, curve, polyline, polygon) keeps
	/// them in `points`; its location and size are then their bounds, and moving or resizing it
	/// moves or stretches the points.
	/// </summary>
	public abstract class キャンバス図形 : ILanderoClass
	{
		protected ICanvasContainer parent;
		protected Point location;
		protected Size size;
		protected Point[] points;
		/// <summary>
		/// Rotation in degrees, clockwise, around the centre of the bounds.
		/// </summary>
		protected float angle;
		protected bool visible = true;
		protected 筆 fude = new 筆(Color.Black);
		protected 刷毛形 hake;
		private int page;
		private GraphicsState rotateState;
		private static SizeF screenScale;

		protected キャンバス図形(ICanvasContainer parent)
		{
			this.parent = parent;
		}

		public event LanderoEventHandler マウスのボタンが押された;

		public event LanderoEventHandler マウスカーソルが移動した;

		public event LanderoEventHandler マウスのボタンが離された;

		///////////////////////////////////////////////////////////////////////
		// 描画と当たり判定
		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// The outline of the shape in the parent's unscaled units, not rotated. Shapes drawn
		/// otherwise (child canvas, text, image) have none.
		/// </summary>
		internal virtual GraphicsPath CreatePath()
		{
			return null;
		}

		/// <summary>
		/// A closed shape is filled with its brush and hit anywhere inside; an open one (line,
		/// curve, polyline, arc) only along its line.
		/// </summary>
		internal virtual bool Closed
		{
			get
			{
				return true;
			}
		}

		[除外]
		public virtual void Render(Graphics g, Point offset, float parentZoom)
		{
			using (GraphicsPath path = CreatePath())
			{
				float x = location.X;
				float y = location.Y;
				float width = size.Width;
				float height = size.Height;
				Zooming(ref x, ref y, ref width, ref height, offset, parentZoom);
				using (Matrix matrix = new Matrix(parentZoom, 0, 0, parentZoom, offset.X, offset.Y))
				{
					path.Transform(matrix);
				}
				if (angle != 0)
				{
					ApplyRotate(g, x, y, width, height, offset);
				}
				RectangleF bounds = new RectangleF(x, y, width, height);
				if (Closed && HasBackGround)
				{
					hake.Resize(bounds);
					g.FillPath(hake.Brush, path);
				}
				if (HasLinePen)
				{
					fude.Resize(bounds);
					g.DrawPath(fude.Pen, path);
				}
				if (angle != 0)
				{
					ResetRotate(g);
				}
			}
		}

		/// <summary>
		/// Whether the point (in the parent's unscaled units) falls on the shape.
		/// </summary>
		[除外]
		public virtual bool IsOn(Point point)
		{
			if (!visible)
			{
				return false;
			}
			return HitTest(Unrotate(point));
		}

		/// <summary>
		/// The hit test on the unrotated shape: inside a closed outline, or within the pen's width
		/// and two pixels either side of the line.
		/// </summary>
		internal virtual bool HitTest(PointF point)
		{
			using (GraphicsPath path = CreatePath())
			{
				if (Closed && path.IsVisible(point))
				{
					return true;
				}
				float width = (fude != null ? fude.Pen.Width : 1) + 4;
				using (Pen pen = new Pen(Color.Black, width))
				{
					return path.IsOutlineVisible(point, pen);
				}
			}
		}

		/// <summary>
		/// Turns a point back by the shape's rotation, around the centre of its bounds.
		/// </summary>
		protected PointF Unrotate(Point point)
		{
			if (angle == 0)
			{
				return point;
			}
			double rad = -angle * Math.PI / 180;
			float cx = location.X + size.Width / 2f;
			float cy = location.Y + size.Height / 2f;
			float dx = point.X - cx;
			float dy = point.Y - cy;
			return new PointF(
				cx + (float)(dx * Math.Cos(rad) - dy * Math.Sin(rad)),
				cy + (float)(dx * Math.Sin(rad) + dy * Math.Cos(rad)));
		}

		/// <summary>
		/// Scales a rectangle by the zoom and moves it by the offset (where the parent's origin
		/// lies on the target).
		/// </summary>
		protected void Zooming(ref float x, ref float y, ref float width, ref float height, Point offset, float zoom)
		{
			Zooming(ref x, ref y, ref width, ref height, zoom);
			x += offset.X;
			y += offset.Y;
		}

		protected void Zooming(ref float x, ref float y, ref float width, ref float height, float zoom)
		{
			x *= zoom;
			y *= zoom;
			width *= zoom;
			height *= zoom;
		}

		/// <summary>
		/// Turns the drawing by the shape's angle around the centre of the (already zoomed and
		/// offset) rectangle, until ResetRotate.
		/// </summary>
		protected void ApplyRotate(Graphics g, float x, float y, float width, float height, Point offset)
		{
			rotateState = g.Save();
			float cx = x + width / 2f;
			float cy = y + height / 2f;
			g.TranslateTransform(cx, cy);
			g.RotateTransform(angle);
			g.TranslateTransform(-cx, -cy);
		}

		protected void ResetRotate(Graphics g)
		{
			g.Restore(rotateState);
		}

		protected bool HasBackGround
		{
			get
			{
				return hake != null;
			}
		}

		/// <summary>
		/// A transparent pen draws no outline.
		/// </summary>
		protected bool HasLinePen
		{
			get
			{
				return fude != null && fude.Pen.Color.A != 0;
			}
		}

		/// <summary>
		/// Screen pixels per 96-DPI unit, horizontally and vertically.
		/// </summary>
		internal static SizeF bl
		{
			get
			{
				if (screenScale.IsEmpty)
				{
					using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
					{
						screenScale = new SizeF(g.DpiX / 96f, g.DpiY / 96f);
					}
				}
				return screenScale;
			}
		}

		/// <summary>
		/// A screen coordinate in units of the scale, rounded as the canvas rounds.
		/// </summary>
		internal static int A(int value, float scale)
		{
			return キャンバス.ToScaledCoordinate(value, scale);
		}

		/// <summary>
		/// The rectangle (in the parent's units) on the root canvas control: moved by every
		/// ancestor, zoomed and scrolled as the canvas draws it. A rotated shape may reach out to
		/// its diagonal.
		/// </summary>
		protected Rectangle GetRootRectange(Rectangle rectangle)
		{
			キャンバス root = parent.GetRoot();
			Point p = parent.GetAbsolute(rectangle.Location);
			float zoom = root.描画倍率;
			Point scroll = root.AutoScrollPosition;
			RectangleF r = new RectangleF(p.X * zoom + scroll.X, p.Y * zoom + scroll.Y, rectangle.Width * zoom, rectangle.Height * zoom);
			if (angle != 0)
			{
				float diagonal = (float)Math.Sqrt(r.Width * r.Width + r.Height * r.Height);
				r.Inflate((diagonal - r.Width) / 2, (diagonal - r.Height) / 2);
			}
			Rectangle result = Rectangle.Ceiling(r);
			result.Inflate(1, 1);
			return result;
		}

		///////////////////////////////////////////////////////////////////////
		// マウス
		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Raises the shape's event; false when no handler is attached.
		/// </summary>
		internal virtual bool RouteMouseDown(MouseEventArgs e)
		{
			if (マウスのボタンが押された == null)
			{
				return false;
			}
			マウスのボタンが押された(this, new LanderoMouseEventArgs(e, location));
			return true;
		}

		internal virtual bool RouteMouseMove(MouseEventArgs e)
		{
			if (マウスカーソルが移動した == null)
			{
				return false;
			}
			マウスカーソルが移動した(this, new LanderoMouseEventArgs(e, location));
			return true;
		}

		internal virtual bool RouteMouseUp(MouseEventArgs e)
		{
			if (マウスのボタンが離された == null)
			{
				return false;
			}
			マウスのボタンが離された(this, new LanderoMouseEventArgs(e, location));
			return true;
		}

		///////////////////////////////////////////////////////////////////////
		// 手順
		///////////////////////////////////////////////////////////////////////

		[説明("図形を複製します")]
		[自分を]
		public abstract キャンバス図形 複製();

		/// <summary>
		/// Takes over the common settings of another shape. The pen is copied, so changing the
		/// copy's pen leaves the original alone; the brush is shared.
		/// </summary>
		protected void Copy(キャンバス図形 source)
		{
			this.location = source.location;
			this.size = source.size;
			this.points = source.points == null ? null : (Point[])source.points.Clone();
			this.angle = source.angle;
			this.visible = source.visible;
			this.page = source.page;
			this.hake = source.hake;
			if (source.fude == null)
			{
				this.fude = null;
			}
			else
			{
				this.fude = new 筆(source.fude.色);
				this.fude.線種 = source.fude.線種;
				this.fude.太さ = source.fude.太さ;
				if (source.fude.刷毛 != null)
				{
					this.fude.刷毛 = source.fude.刷毛;
				}
			}
		}

		[説明("図形を一番手前に移します")]
		[自分を]
		[手順名("最前面へ", "移動")]
		public void 最前面へ移動()
		{
			parent.SetMostTop(this);
			parent.AutoRedraw();
		}

		[説明("図形を一番奥に移します")]
		[自分を]
		[手順名("最背面へ", "移動")]
		public void 最背面へ移動()
		{
			parent.SetMostBottom(this);
			parent.AutoRedraw();
		}

		/// <summary>
		/// Keeps the points and makes their bounds the location and size.
		/// </summary>
		protected void SetPoints(Point[] value)
		{
			points = value;
			if (value == null || value.Length == 0)
			{
				location = Point.Empty;
				size = Size.Empty;
				return;
			}
			int left = value[0].X, top = value[0].Y, right = left, bottom = top;
			foreach (Point p in value)
			{
				left = Math.Min(left, p.X);
				top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X);
				bottom = Math.Max(bottom, p.Y);
			}
			location = new Point(left, top);
			size = new Size(right - left, bottom - top);
		}

		///////////////////////////////////////////////////////////////////////
		// プロパティ
		///////////////////////////////////////////////////////////////////////

		public Point 位置
		{
			get
			{
				return location;
			}
			set
			{
				if (points != null)
				{
					for (int i = 0; i < points.Length; i++)
					{
						points[i].Offset(value.X - location.X, value.Y - location.Y);
					}
				}
				location = value;
				parent.AutoRedraw();
			}
		}

		public int 横
		{
			get
			{
				return location.X;
			}
			set
			{
				位置 = new Point(value, location.Y);
			}
		}

		public int 縦
		{
			get
			{
				return location.Y;
			}
			set
			{
				位置 = new Point(location.X, value);
			}
		}

		public Size 大きさ
		{
			get
			{
				return size;
			}
			set
			{
				if (points != null)
				{
					// The points stretch from the location; along an axis the old size is 0 on,
					// they stay.
					for (int i = 0; i < points.Length; i++)
					{
						if (size.Width != 0)
						{
							points[i].X = location.X + (points[i].X - location.X) * value.Width / size.Width;
						}
						if (size.Height != 0)
						{
							points[i].Y = location.Y + (points[i].Y - location.Y) * value.Height / size.Height;
						}
					}
				}
				size = value;
				parent.AutoRedraw();
			}
		}

		public Rectangle 位置と大きさ
		{
			get
			{
				return new Rectangle(location, size);
			}
			set
			{
				位置 = value.Location;
				大きさ = value.Size;
			}
		}

		[説明("図形を回転させる角度（時計回り）")]
		public float 角度
		{
			get
			{
				return angle;
			}
			set
			{
				angle = value;
				parent.AutoRedraw();
			}
		}

		public bool 表示
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
				parent.AutoRedraw();
			}
		}

		/// <summary>
		/// The printed page the shape belongs to; 0 or less puts it on every page.
		/// </summary>
		public int ページ
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
			}
		}

		[説明("図形の線を描く筆")]
		public 筆 筆
		{
			get
			{
				return fude;
			}
			set
			{
				fude = value;
				parent.AutoRedraw();
			}
		}

		[説明("図形の内側を塗る刷毛")]
		public 刷毛形 刷毛
		{
			get
			{
				return hake;
			}
			set
			{
				hake = value;
				parent.AutoRedraw();
			}
		}

		/// <summary>
		/// The colour of a solid brush; setting it puts a solid brush of that colour, and an empty
		/// colour takes the brush away.
		/// </summary>
		public Color 背景色
		{
			get
			{
				塗りつぶしブラシ solid = hake as 塗りつぶしブラシ;
				return solid != null ? solid.色 : Color.Empty;
			}
			set
			{
				刷毛 = value.IsEmpty ? null : new 塗りつぶしブラシ(value);
			}
		}

		/// <summary>
		/// The zoom the shape is drawn at: its parent's.
		/// </summary>
		[非表示]
		public float 描画倍率
		{
			get
			{
				return parent.描画倍率;
			}
		}

		/// <summary>
		/// The canvas control the shape is drawn on (for a shape in a child canvas, the canvas the
		/// child canvas is in).
		/// </summary>
		public キャンバス 親キャンバス
		{
			get
			{
				return parent.GetRoot();
			}
		}
	}
}
