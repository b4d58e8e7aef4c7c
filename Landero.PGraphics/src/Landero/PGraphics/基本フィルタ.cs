/*
 * Adjusts the contrast, brightness and gamma of every pixel, or only of those inside a non-empty
 * clip. RGBフィルタ here adds fixed offsets per channel. Contrast and gamma are precomputed as
 * 256-entry lookup tables and applied in the order contrast, brightness, gamma. A setting of zero
 * skips its step, so a new 基本フィルタ leaves colours unchanged.
 */
using System;
using System.Drawing;
using Landero.WinControl;
using Strings;

namespace Landero.PGraphics;

public class 基本フィルタ : 画像フィルタ
{
	private int brightness;

	private int contrast;

	private double gamma;

	public int 明るさ
	{
		get
		{
			return brightness;
		}
		set
		{
			if (value < -128 || 128 < value)
			{
				throw new LanderoException(StringTable.GetString31());
			}
			brightness = value;
		}
	}

	public int コントラスト
	{
		get
		{
			return contrast;
		}
		set
		{
			if (value < -45 || 45 < value)
			{
				throw new LanderoException(StringTable.GetString32());
			}
			contrast = value;
		}
	}

	public double ガンマ値
	{
		get
		{
			return gamma;
		}
		set
		{
			if (value < 0.0)
			{
				throw new LanderoException(StringTable.GetString33());
			}
			gamma = value;
		}
	}

	internal override void Process(FastBitmap source, FastBitmap destination, Rectangle clip)
	{
		Bitmap bitmap = source.Bitmap;
		int width = bitmap.Width;
		int height = bitmap.Height;
		byte[] contrastTable = null;
		if (contrast != 0)
		{
			contrastTable = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				// The curve is a line through 127 with slope tan(contrast + 45°). Contrast 15
				// gives a slope of about 1.73, so 200 maps to 253; −45 gives slope 0 and flattens
				// every value to 127; 45 gives a near-vertical slope. Clamping to −1…256 before
				// the int cast keeps huge slopes in range.
				contrastTable[i] = Limit0to255((int)Math.Max(-1.0, Math.Min(256.0, Math.Tan((double)(contrast + 45) * Math.PI / 180.0) * (double)(i - 127) + 127.0)));
			}
		}
		byte[] gammaTable = null;
		// Gamma 0 would divide by zero in 1 / gamma, and it is also the field's default, so it
		// means no gamma step.
		if (gamma != 0.0)
		{
			gammaTable = new byte[256];
			for (int j = 0; j < 256; j++)
			{
				// Values are raised to 1/gamma and truncated: gamma 2 maps 64 to 127 and brightens
				// mid-tones, while gamma below 1 darkens them.
				gammaTable[j] = Limit0to255((int)(255.0 * Math.Pow((double)j / 255.0, 1.0 / gamma)));
			}
		}
		source.BeginAccess();
		destination.BeginAccess();
		for (int k = 0; k < height; k++)
		{
			for (int l = 0; l < width; l++)
			{
				Color pixel = source.GetPixel(l, k);
				if (!(clip == Rectangle.Empty) && !clip.Contains(l, k))
				{
					destination.SetPixel(l, k, pixel);
					continue;
				}
				byte red = pixel.R;
				byte green = pixel.G;
				byte blue = pixel.B;
				if (contrastTable != null)
				{
					red = contrastTable[red];
					green = contrastTable[green];
					blue = contrastTable[blue];
				}
				// Brightness shifts the contrast output and is clamped to 0–255, so 240 plus 30
				// gives 255.
				if (brightness != 0)
				{
					red = Limit0to255((int)red + brightness);
					green = Limit0to255((int)green + brightness);
					blue = Limit0to255((int)blue + brightness);
				}
				if (gammaTable != null)
				{
					red = gammaTable[red];
					green = gammaTable[green];
					blue = gammaTable[blue];
				}
				destination.SetPixel(l, k, red, green, blue, pixel.A);
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
[種類(DocUrl = "/pgraphics/effect/rgbfilter.htm")]
public class RGBフィルタ : 画像フィルタ
{
	private int redOffset;

	private int greenOffset;

	private int blueOffset;

	public int 赤
	{
		get
		{
			return redOffset;
		}
		set
		{
			if (value < -255 || 255 < value)
			{
				throw new LanderoException(StringTable.GetString34());
			}
			redOffset = value;
		}
	}

	public int 緑
	{
		get
		{
			return greenOffset;
		}
		set
		{
			if (value < -255 || 255 < value)
			{
				throw new LanderoException(StringTable.GetString35());
			}
			greenOffset = value;
		}
	}

	public int 青
	{
		get
		{
			return blueOffset;
		}
		set
		{
			if (value < -255 || 255 < value)
			{
				throw new LanderoException(StringTable.GetString36());
			}
			blueOffset = value;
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
				// Each offset is added to its channel and clamped: red 200 gives 255 with offset
				// 100 and 0 with offset −255. Alpha is kept.
				red = Limit0to255((int)red + redOffset);
				green = Limit0to255((int)green + greenOffset);
				blue = Limit0to255((int)blue + blueOffset);
				destination.SetPixel(j, i, red, green, blue, pixel.A);
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}
}
