/*
 * Draws a text shape on a canvas. The constructor takes the parent's font and measures the text,
 * and the content and font setters measure again, so a size that was never changed keeps fitting
 * the text. Render zooms the box and rotates it when an angle is set, fills it with the brush,
 * outlines it if a pen is set, then draws the text aligned inside the box. The hit path is just
 * the box rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// キャンバスに書く文字の図形です。大きさを決めなければ、内容がちょうど収まる大きさになります。
	/// It has no outline unless a pen is set; a brush fills the box behind the text.
	/// </summary>
	public class キャンバス文字 : キャンバス図形
	{
		private string text;
		private Font font;
		private Color color = Color.Black;
		private 文字列配置enum horizontal = 文字列配置enum.左;
		private 文字列配置enum vertical = 文字列配置enum.上;
		/// <summary>
		/// Last size the text measured to. Measure compares size against it to tell whether the
		/// size still follows the text.
		/// </summary>
		private Size measured;

		public キャンバス文字(ICanvasContainer parent, string 内容) : base(parent)
		{
			// Cleared so the box gets no outline until a pen is set.
			this.fude = null;
			this.font = parent.フォント;
			this.text = 内容;
			Measure();
		}

		/// <summary>
		/// Measures the text on the canvas. A size that is still the measured one (or none)
		/// follows the text; a size set by the script stays.
		/// </summary>
		private void Measure()
		{
			// Read before measured is overwritten. With measured 40×12 and size 40×12, size
			// follows the new text; a size of 100×30 stays.
			bool follow = size.IsEmpty || size == measured;
			if (string.IsNullOrEmpty(text) || font == null)
			{
				measured = Size.Empty;
			}
			else
			{
				measured = Size.Ceiling(parent.GetRoot().MeasureText(text, font));
			}
			if (follow)
			{
				size = measured;
			}
		}

		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(new Rectangle(location, size));
			return path;
		}

		[除外]
		public override void Render(Graphics g, Point offset, float parentZoom)
		{
			float x = location.X;
			float y = location.Y;
			float width = size.Width;
			float height = size.Height;
			Zooming(ref x, ref y, ref width, ref height, offset, parentZoom);
			if (angle != 0)
			{
				ApplyRotate(g, x, y, width, height, offset);
			}
			RectangleF bounds = new RectangleF(x, y, width, height);
			if (HasBackGround)
			{
				hake.Resize(bounds);
				g.FillRectangle(hake.Brush, bounds);
			}
			if (HasLinePen)
			{
				fude.Resize(bounds);
				g.DrawRectangle(fude.Pen, x, y, width, height);
			}
			if (!string.IsNullOrEmpty(text) && font != null)
			{
				// The font is scaled by parentZoom to match the zoomed box, so a 10-point font at
				// zoom 2 draws at 20.
				using (Font zoomed = new Font(font.FontFamily, font.Size * parentZoom, font.Style, font.Unit))
				using (SolidBrush brush = new SolidBrush(color))
				using (StringFormat format = new StringFormat())
				{
					format.Alignment = (StringAlignment)horizontal;
					format.LineAlignment = (StringAlignment)vertical;
					g.DrawString(text, zoomed, brush, bounds, format);
				}
			}
			if (angle != 0)
			{
				ResetRotate(g);
			}
		}

		[説明("書く文字")]
		public string 内容
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
				Measure();
				parent.AutoRedraw();
			}
		}

		[説明("文字のフォント")]
		public Font フォント
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
				Measure();
				parent.AutoRedraw();
			}
		}

		[説明("文字の色")]
		public Color 文字色
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
				parent.AutoRedraw();
			}
		}

		[説明("大きさの中での文字の横の配置（左、中央、右）")]
		public 文字列配置enum 横配置
		{
			get
			{
				return horizontal;
			}
			set
			{
				horizontal = value;
				parent.AutoRedraw();
			}
		}

		[説明("大きさの中での文字の縦の配置（上、中央、下）")]
		public 文字列配置enum 縦配置
		{
			get
			{
				return vertical;
			}
			set
			{
				vertical = value;
				parent.AutoRedraw();
			}
		}

		[説明("図形を複製します")]
		[自分を]
		public override キャンバス図形 複製()
		{
			キャンバス文字 copy = new キャンバス文字(parent, text);
			copy.Copy(this);
			copy.font = font;
			copy.color = color;
			copy.horizontal = horizontal;
			copy.vertical = vertical;
			// Copied so the duplicate's size compares against the same measured value, and keeps
			// following its text as the original's does.
			copy.measured = measured;
			return copy;
		}
	}
}
