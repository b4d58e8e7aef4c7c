using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Landero.PGraphics;

/// <summary>
/// Pixel access to a Bitmap through LockBits, for the image filters. Between BeginAccess and
/// EndAccess the pixels are held as 32-bit ARGB values in an array; EndAccess writes them back.
/// GetColorArray and SetColorArray lock by themselves.
/// </summary>
internal class FastBitmap
{
	private readonly Bitmap bitmap;
	private BitmapData data;
	private int[] pixels;
	private int rowLength;

	public FastBitmap(Bitmap bitmap)
	{
		this.bitmap = bitmap;
	}

	public Bitmap Bitmap
	{
		get
		{
			return bitmap;
		}
	}

	/// <summary>
	/// A new 32-bit ARGB bitmap of the same size holding a copy of the source's pixels.
	/// </summary>
	public static FastBitmap CreateFrom(FastBitmap source)
	{
		Bitmap copy = new Bitmap(source.bitmap.Width, source.bitmap.Height, PixelFormat.Format32bppArgb);
		using (Graphics g = Graphics.FromImage(copy))
		{
			g.CompositingMode = CompositingMode.SourceCopy;
			g.DrawImage(source.bitmap, new Rectangle(0, 0, copy.Width, copy.Height), 0, 0, copy.Width, copy.Height, GraphicsUnit.Pixel);
		}
		return new FastBitmap(copy);
	}

	public void BeginAccess()
	{
		data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
		rowLength = data.Stride / 4;
		pixels = new int[rowLength * bitmap.Height];
		Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
	}

	public void EndAccess()
	{
		Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
		bitmap.UnlockBits(data);
		data = null;
		pixels = null;
	}

	public Color GetPixel(int x, int y)
	{
		return Color.FromArgb(pixels[y * rowLength + x]);
	}

	public void SetPixel(int x, int y, Color color)
	{
		pixels[y * rowLength + x] = color.ToArgb();
	}

	public void SetPixel(int x, int y, byte red, byte green, byte blue, byte alpha)
	{
		pixels[y * rowLength + x] = (alpha << 24) | (red << 16) | (green << 8) | blue;
	}

	/// <summary>
	/// Every pixel, indexed [x, y].
	/// </summary>
	public Color[,] GetColorArray()
	{
		int width = bitmap.Width;
		int height = bitmap.Height;
		Color[,] colors = new Color[width, height];
		BeginAccess();
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				colors[x, y] = GetPixel(x, y);
			}
		}
		EndAccess();
		return colors;
	}

	/// <summary>
	/// Writes every pixel from an array indexed [x, y] the size of the bitmap.
	/// </summary>
	public void SetColorArray(Color[,] colors)
	{
		int width = bitmap.Width;
		int height = bitmap.Height;
		BeginAccess();
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				SetPixel(x, y, colors[x, y]);
			}
		}
		EndAccess();
	}
}
