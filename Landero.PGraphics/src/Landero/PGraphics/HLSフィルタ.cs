/*
 * Shifts each pixel's hue, saturation and lightness by fixed amounts by converting it through
 * HlsColor and back; pixels outside a non-empty clip are copied unchanged.
 */
using System;
using System.Drawing;
using Landero.WinControl;
using Strings;

namespace Landero.PGraphics;

[種類(DocUrl = "/pgraphics/effect/hlsfilter.htm")]
public class HLSフィルタ : 画像フィルタ
{
	/// <summary>
	/// Added in degrees to each pixel's hue; the setter accepts any value.
	/// </summary>
	private float hueShift;

	private float saturationShift;

	private float lightnessShift;

	public float 色相
	{
		get
		{
			return hueShift;
		}
		set
		{
			hueShift = value;
		}
	}

	public float 彩度
	{
		get
		{
			return saturationShift;
		}
		set
		{
			if (value < -1f || 1f < value)
			{
				throw new LanderoException(StringTable.GetString37());
			}
			saturationShift = value;
		}
	}

	public float 輝度
	{
		get
		{
			return lightnessShift;
		}
		set
		{
			if (value < -1f || 1f < value)
			{
				throw new LanderoException(StringTable.GetString38());
			}
			lightnessShift = value;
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
				HlsColor hls = HlsColor.FromRgb(pixel);
				// The Hue setter wraps the sum back into 0–360, so 色相 needs no range check: a hue
				// of 300 with a shift of 90 becomes 30.
				hls.Hue += hueShift;
				// Clamping keeps the sums within 0–1, so a shift of 0.5 on saturation 0.8 gives 1,
				// not 1.3.
				hls.Saturation = Limit0to1(hls.Saturation + saturationShift);
				hls.Lightness = Limit0to1(hls.Lightness + lightnessShift);
				destination.SetPixel(j, i, hls.ToRgb());
			}
		}
		destination.EndAccess();
		source.EndAccess();
	}

	protected float Limit0to1(float num)
	{
		if (1f < num)
		{
			return 1f;
		}
		if (num < 0f)
		{
			return 0f;
		}
		return num;
	}
}
