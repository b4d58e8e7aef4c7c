using System.Drawing;

namespace Landero.WinControl
{
	/// <summary>
	/// The drawing layer of a window, panel or picture (IDrawPanel): a bitmap the size of the
	/// panel that script drawing (turtle, graphics procedures) paints into through Invoke, and that
	/// the panel paints on screen and on paper through Draw. AfterPaint runs after each Draw, so
	/// things kept outside the bitmap (the turtle's icon) are painted on top.
	/// </summary>
	public class CanvasDrawer
	{
		private readonly IDrawPanel panel;
		private Bitmap canvas;

		public CanvasDrawer(IDrawPanel panel)
		{
			this.panel = panel;
		}

		public event DrawerEventHandler AfterPaint;

		/// <summary>
		/// The bitmap drawn into. It grows to the panel's size when the panel has grown, keeping
		/// what was drawn; a new bitmap is transparent.
		/// </summary>
		public Bitmap CanvasImage
		{
			get
			{
				Size size = this.panel.CanvasSize;
				int width = System.Math.Max(1, size.Width);
				int height = System.Math.Max(1, size.Height);
				if (this.canvas == null || this.canvas.Width < width || this.canvas.Height < height)
				{
					Bitmap old = this.canvas;
					if (old != null)
					{
						width = System.Math.Max(width, old.Width);
						height = System.Math.Max(height, old.Height);
					}
					this.canvas = new Bitmap(width, height);
					using (Graphics g = Graphics.FromImage(this.canvas))
					{
						g.Clear(Color.Transparent);
						if (old != null)
						{
							g.DrawImageUnscaled(old, Point.Empty);
						}
					}
					if (old != null)
					{
						old.Dispose();
					}
				}
				return this.canvas;
			}
		}

		/// <summary>
		/// Runs drawing code on the canvas bitmap, then has the panel repaint.
		/// </summary>
		public void Invoke(DrawerInvokeHandler handler)
		{
			using (Graphics g = Graphics.FromImage(this.CanvasImage))
			{
				handler(g);
			}
			this.panel.Invalidate(new Rectangle(Point.Empty, this.canvas.Size));
		}

		/// <summary>
		/// Paints the canvas at offset (the panel's scroll position); an empty clip paints all of
		/// it, as printing does. AfterPaint follows with the same Graphics and offset.
		/// </summary>
		public void Draw(Graphics g, Rectangle clip, Point offset)
		{
			if (this.canvas != null)
			{
				if (clip.IsEmpty)
				{
					g.DrawImageUnscaled(this.canvas, offset);
				}
				else
				{
					Rectangle source = clip;
					source.Offset(-offset.X, -offset.Y);
					g.DrawImage(this.canvas, clip, source, GraphicsUnit.Pixel);
				}
			}
			if (this.AfterPaint != null)
			{
				this.AfterPaint(g, offset);
			}
		}

		/// <summary>
		/// Fills the whole canvas with a colour, wiping what was drawn.
		/// </summary>
		public void Clear(Color color)
		{
			this.Invoke(delegate(Graphics g) { g.Clear(color); });
		}

		/// <summary>
		/// Wipes the drawing when the panel's content is cleared; the canvas shows the panel's
		/// background colour from then on.
		/// </summary>
		public void SetBackground(Color color)
		{
			this.Clear(color);
		}

		/// <summary>
		/// Prints or paints an image stretched over the given bounds (a page's bounds when
		/// printing).
		/// </summary>
		public static void DrawImage(Image image, Graphics g, Rectangle bounds)
		{
			g.DrawImage(image, bounds);
		}
	}
}
