/*
 * Holds the pixel filters built on 画像フィルタ: negative, sepia, grayscale, sharpen, emboss, solarize,
 * mosaic and blur. Each Process opens both bitmaps with BeginAccess and walks the image. It copies
 * pixels outside a non-empty clip unchanged, rewrites the rest, and closes the destination before
 * the source. Sharpen, emboss, mosaic and blur read neighbouring source pixels, which stay
 * unmodified because results go only to the destination.
 */
using System;
using System.Drawing;
using Landero.WinControl;

namespace Landero.PGraphics;

[種類(DocUrl = "/pgraphics/effect/negaposifilter.htm")]
public class ネガポジフィルタ : 画像フィルタ
{
	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		source.BeginAccess();
		destination.BeginAccess();
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				Color pixel = source.GetPixel(i, j);
				if (!(clip == Rectangle.Empty) && !clip.Contains(i, j))
				{
					destination.SetPixel(i, j, pixel);
				}
				else
				{
					// Each colour channel is inverted as 255 minus its value and alpha is kept, so
					// (10, 200, 255) becomes (245, 55, 0).
					destination.SetPixel(i, j, (byte)(255 - pixel.R), (byte)(255 - pixel.G), (byte)(255 - pixel.B), pixel.A);
				}
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
[種類(DocUrl = "/pgraphics/effect/sepiafilter.htm")]
public class セピアフィルタ : 画像フィルタ
{
	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		source.BeginAccess();
		destination.BeginAccess();
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				Color pixel = source.GetPixel(j, i);
				if (!(clip == Rectangle.Empty) && !clip.Contains(j, i))
				{
					destination.SetPixel(j, i, pixel);
					continue;
				}
				// Luma weights the channels 0.299, 0.587 and 0.114 and is truncated. Red is then
				// raised and blue lowered by 30, both clamped, so gray 240 becomes (255, 240,
				// 210).
				int gray = (int)((double)(int)pixel.R * 0.299 + (double)(int)pixel.G * 0.587 + (double)(int)pixel.B * 0.114);
				destination.SetPixel(j, i, Limit0to255(gray + 30), Limit0to255(gray), Limit0to255(gray - 30), pixel.A);
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
[種類(DocUrl = "/pgraphics/effect/grayscalefilter.htm")]
public class グレイスケールフィルタ : 画像フィルタ
{
	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		source.BeginAccess();
		destination.BeginAccess();
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				Color pixel = source.GetPixel(j, i);
				if (!(clip == Rectangle.Empty) && !clip.Contains(j, i))
				{
					destination.SetPixel(j, i, pixel);
					continue;
				}
				// A plain mean of the three channels, truncated, so (10, 20, 31) gives 20. Alpha
				// is kept.
				byte gray = (byte)(((int)pixel.R + (int)pixel.G + (int)pixel.B) / 3);
				destination.SetPixel(j, i, gray, gray, gray, pixel.A);
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
[種類(DocUrl = "/pgraphics/effect/sharpnessfilter.htm")]
public class 鮮明化フィルタ : 画像フィルタ
{
	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		source.BeginAccess();
		destination.BeginAccess();
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				if (!(clip == Rectangle.Empty) && !clip.Contains(i, j))
				{
					destination.SetPixel(i, j, source.GetPixel(i, j));
					continue;
				}
				int red = 0;
				int green = 0;
				int blue = 0;
				int count = 0;
				// k walks the 3×3 neighbourhood row by row, with k 4 as the centre weighted 17
				// against −1 for each neighbour. Inside the image all nine count and the divisor
				// is 9, so a flat 100 gives (1700 − 800) / 9 = 100.
				for (int k = 0; k < 9; k++)
				{
					int dx = 0;
					int dy = 0;
					switch (k)
					{
					case 0:
						dx = -1;
						dy = -1;
						break;
					case 1:
						dx = 0;
						dy = -1;
						break;
					case 2:
						dx = 1;
						dy = -1;
						break;
					case 3:
						dx = -1;
						dy = 0;
						break;
					case 4:
						dx = 0;
						dy = 0;
						break;
					case 5:
						dx = 1;
						dy = 0;
						break;
					case 6:
						dx = -1;
						dy = 1;
						break;
					case 7:
						dx = 0;
						dy = 1;
						break;
					case 8:
						dx = 1;
						dy = 1;
						break;
					}
					// Neighbours off the image are skipped, and count shrinks with them.
					if (0 <= i + dx && 0 <= j + dy && i + dx < width && j + dy < height)
					{
						Color pixel = source.GetPixel(i + dx, j + dy);
						int r = pixel.R;
						int g = pixel.G;
						int b = pixel.B;
						if (k == 4)
						{
							r *= 17;
							g *= 17;
							b *= 17;
						}
						else
						{
							r = -r;
							g = -g;
							b = -b;
						}
						red += r;
						green += g;
						blue += b;
						count++;
					}
				}
				// The weights sum to 17−(count−1), so flat colour keeps its value at the edges too
				// (a corner: 17−3 over 14). Output alpha is always forced to 255.
				destination.SetPixel(i, j, Limit0to255(red / (18 - count)), Limit0to255(green / (18 - count)), Limit0to255(blue / (18 - count)), byte.MaxValue);
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
[種類(DocUrl = "/pgraphics/effect/embossfilter.htm")]
public class エンボスフィルタ : 画像フィルタ
{
	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		source.BeginAccess();
		destination.BeginAccess();
		// Gray levels are gathered for the whole image first, because a pixel's emboss needs its
		// left, upper and upper-left neighbours even when those lie outside the clip.
		byte[,] grayLevels = new byte[width, height];
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				Color pixel = source.GetPixel(i, j);
				grayLevels[i, j] = (byte)(((int)pixel.R + (int)pixel.G + (int)pixel.B) / 3);
			}
		}
		byte[,] embossed = new byte[width, height];
		for (int k = 0; k < height; k++)
		{
			for (int l = 0; l < width; l++)
			{
				if (!(clip != Rectangle.Empty) || clip.Contains(l, k))
				{
					// Starting at mid-gray 128, the differences to the left, upper and upper-left
					// neighbours are subtracted. A pixel of 100 with neighbours 80, 90 and 70
					// gives 128 − 20 − 10 − 30 = 68. Pixels on the top row or left column lose the
					// missing terms, so (0, 0) is always 128.
					int value = 128;
					if (l != 0)
					{
						value -= grayLevels[l, k] - grayLevels[l - 1, k];
					}
					if (k != 0)
					{
						value -= grayLevels[l, k] - grayLevels[l, k - 1];
					}
					if (l != 0 && k != 0)
					{
						value -= grayLevels[l, k] - grayLevels[l - 1, k - 1];
					}
					embossed[l, k] = Limit0to255(value);
				}
			}
		}
		for (int m = 0; m < width; m++)
		{
			for (int n = 0; n < height; n++)
			{
				byte level;
				// Pixels outside the clip never got an embossed value, so they are copied from the
				// source; embossed pixels are written opaque.
				if (!(clip == Rectangle.Empty) && !clip.Contains(m, n))
				{
					Color pixel = source.GetPixel(m, n);
					destination.SetPixel(m, n, pixel);
				}
				else
				{
					level = embossed[m, n];
					destination.SetPixel(m, n, level, level, level, byte.MaxValue);
				}
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
[種類(DocUrl = "/pgraphics/effect/solarizationfilter.htm")]
public class ソラリゼーションフィルタ : 画像フィルタ
{
	/// <summary>
	/// Channel values at or above this are solarized; the setter accepts any int.
	/// </summary>
	private int threshold;

	public int しきい値
	{
		get
		{
			return threshold;
		}
		set
		{
			threshold = value;
		}
	}

	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		source.BeginAccess();
		destination.BeginAccess();
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				Color pixel = source.GetPixel(j, i);
				if (!(clip == Rectangle.Empty) && !clip.Contains(j, i))
				{
					destination.SetPixel(j, i, pixel);
					continue;
				}
				byte red = pixel.R;
				byte green = pixel.G;
				byte blue = pixel.B;
				// A channel at or above the threshold maps to 400 minus its value, clamped: 150
				// becomes 250, 200 stays 200 and 255 becomes 145. Anything from the threshold up
				// to 145 saturates at 255. Channels below the threshold pass through unchanged.
				if (red >= threshold)
				{
					red = Limit0to255(400 - red);
				}
				if (green >= threshold)
				{
					green = Limit0to255(400 - green);
				}
				if (blue >= threshold)
				{
					blue = Limit0to255(400 - blue);
				}
				destination.SetPixel(j, i, red, green, blue, pixel.A);
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
[種類(DocUrl = "/pgraphics/effect/mosaicfilter.htm")]
public class モザイクフィルタ : 画像フィルタ
{
	private int strength;

	public int 強さ
	{
		get
		{
			return strength;
		}
		set
		{
			strength = value;
		}
	}

	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		source.BeginAccess();
		destination.BeginAccess();
		// A strength below 1 is treated as 1 so the block loops always advance.
		int strength = Math.Max(1, this.strength);
		// With a clip, pixels outside it are copied first; the block pass below then skips blocks
		// whose top-left corner lies outside the clip.
		if (clip != Rectangle.Empty)
		{
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					if (clip == Rectangle.Empty || !clip.Contains(j, i))
					{
						destination.SetPixel(j, i, source.GetPixel(j, i));
					}
				}
			}
		}
		for (int k = 0; k < height; k += strength)
		{
			for (int l = 0; l < width; l += strength)
			{
				if (clip != Rectangle.Empty && !clip.Contains(l, k))
				{
					continue;
				}
				// Each block is averaged over the pixels that lie inside the image, so blocks at
				// the right and bottom edges are smaller. count is at least 1 because the corner
				// itself is inside. A strength of 4 averages 16 pixels in a full block.
				int red = 0;
				int green = 0;
				int blue = 0;
				int alpha = 0;
				int count = 0;
				for (int m = 0; m < strength; m++)
				{
					for (int n = 0; n < strength; n++)
					{
						if (l + m >= width || k + n >= height)
						{
							break;
						}
						Color pixel = source.GetPixel(l + m, k + n);
						red += pixel.R;
						green += pixel.G;
						blue += pixel.B;
						alpha += pixel.A;
						count++;
					}
				}
				red /= count;
				green /= count;
				blue /= count;
				alpha /= count;
				// The whole block is filled with the average up to the image edges, including
				// pixels past the clip when the block's corner is inside it.
				for (int dx = 0; dx < strength; dx++)
				{
					for (int dy = 0; dy < strength; dy++)
					{
						if (l + dx >= width || k + dy >= height)
						{
							break;
						}
						destination.SetPixel(l + dx, k + dy, (byte)red, (byte)green, (byte)blue, (byte)alpha);
					}
				}
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
[種類(DocUrl = "/pgraphics/effect/shadingfilter.htm")]
public class ぼかしフィルタ : 画像フィルタ
{
	private int strength;

	public int 強さ
	{
		get
		{
			return strength;
		}
		set
		{
			strength = value;
		}
	}

	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		source.BeginAccess();
		destination.BeginAccess();
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				if (!(clip == Rectangle.Empty) && !clip.Contains(i, j))
				{
					destination.SetPixel(i, j, source.GetPixel(i, j));
					continue;
				}
				int red = 0;
				int green = 0;
				int blue = 0;
				int alpha = 0;
				int count = 0;
				// Offsets run from −強さ to 強さ − 1. A strength of 1 therefore averages a 2×2 window:
				// the pixel and its left, upper and upper-left neighbours. A zero or negative
				// strength leaves both loops empty.
				for (int k = -強さ; k < 強さ; k++)
				{
					for (int l = -強さ; l < 強さ; l++)
					{
						if (0 <= i + k && 0 <= j + l && i + k < width && j + l < height)
						{
							count++;
							Color pixel = source.GetPixel(i + k, j + l);
							red += pixel.R;
							green += pixel.G;
							blue += pixel.B;
							alpha += pixel.A;
						}
					}
				}
				// count is zero only with 強さ 0. The source pixel is then kept.
				if (0 < count)
				{
					destination.SetPixel(i, j, (byte)(red / count), (byte)(green / count), (byte)(blue / count), (byte)(alpha / count));
				}
				else
				{
					destination.SetPixel(i, j, source.GetPixel(i, j));
				}
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
