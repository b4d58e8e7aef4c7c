/*
 * Draws an image stretched to the shape's rectangle. Render zooms the box and rotates it when an
 * angle is set, fills the background, draws the image, then draws the outline on top if a pen is
 * set. Setting the image fills in the size from the image only while no size is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// キャンバスに描く画像の図形です。画像は位置と大きさの矩形に合わせて描かれ、大きさを決めて
	/// いなければ画像の大きさになります。It has no outline unless a pen is set.
	/// </summary>
	public class 画像図形 : キャンバス図形
	{
		private Image image;

		public 画像図形(ICanvasContainer parent) : base(parent)
		{
			// Cleared so the image has no border until a pen is set.
			this.fude = null;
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
			if (image != null)
			{
				g.DrawImage(image, bounds);
			}
			if (HasLinePen)
			{
				fude.Resize(bounds);
				g.DrawRectangle(fude.Pen, x, y, width, height);
			}
			if (angle != 0)
			{
				ResetRotate(g);
			}
		}

		[説明("描く画像")]
		public Image 画像
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
				// A size already set stays; a 200×100 box keeps 200×100 when a 640×480 image is
				// assigned.
				if (size.IsEmpty && value != null)
				{
					size = value.Size;
				}
				parent.AutoRedraw();
			}
		}

		[説明("図形を複製します")]
		[自分を]
		public override キャンバス図形 複製()
		{
			画像図形 copy = new 画像図形(parent);
			copy.Copy(this);
			copy.image = image;
			return copy;
		}
	}
}
