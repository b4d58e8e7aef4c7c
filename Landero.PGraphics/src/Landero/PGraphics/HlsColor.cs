/*
 * Holds a colour as hue in degrees, saturation and lightness in 0–1, and an integer alpha, and
 * converts it to and from System.Drawing.Color. FromRgb goes through the validating constructor.
 * The setters wrap hue but store saturation and lightness unchecked. ToRgb maps the stored values
 * back to 8-bit channels.
 */
using System;
using System.Drawing;
using Strings;

namespace Landero.PGraphics;

public struct HlsColor
{
	private float hueValue;

	private float saturationValue;

	private float lightnessValue;

	private int alphaValue;

	public float Hue
	{
		get
		{
			return hueValue;
		}
		set
		{
			hueValue = NormalizeHue(value);
		}
	}

	public float Saturation
	{
		get
		{
			return saturationValue;
		}
		set
		{
			saturationValue = value;
		}
	}

	public float Lightness
	{
		get
		{
			return lightnessValue;
		}
		set
		{
			lightnessValue = value;
		}
	}

	public int Alpha
	{
		get
		{
			return alphaValue;
		}
		set
		{
			alphaValue = value;
		}
	}

	public HlsColor(float hue, float saturation, float lightness, int alpha)
	{
		if (saturation < 0f || 1f < saturation)
		{
			throw new ArgumentException(StringTable.GetString0(), StringTable.GetString1());
		}
		if (lightness < 0f || 1f < lightness)
		{
			throw new ArgumentException(StringTable.GetString2(), StringTable.GetString3());
		}
		hueValue = NormalizeHue(hue);
		saturationValue = saturation;
		lightnessValue = lightness;
		alphaValue = alpha;
	}

	public static HlsColor FromRgb(Color rgb)
	{
		float red = (float)(int)rgb.R / 255f;
		float green = (float)(int)rgb.G / 255f;
		float blue = (float)(int)rgb.B / 255f;
		float max = Math.Max(red, Math.Max(green, blue));
		float min = Math.Min(red, Math.Min(green, blue));
		// Channels are scaled to 0–1 first. For pure red (255, 0, 0) this gives max 1, min 0,
		// lightness 0.5, delta 1 and hue 0; lightness is not below 0.5, so saturation is 1 / (2 −
		// 1) = 1.
		float lightness = (max + min) / 2f;
		float hue;
		float saturation;
		if (max == min)
		{
			hue = 0f;
			saturation = 0f;
		}
		else
		{
			float delta = max - min;
			if (max == red)
			{
				hue = (green - blue) / delta;
			}
			else if (max == green)
			{
				hue = (blue - red) / delta + 2f;
			}
			else
			{
				hue = (red - green) / delta + 4f;
			}
			hue *= 60f;
			// Only the red case can go below zero, which happens when blue exceeds green; adding
			// 360 keeps hue within 0–360.
			if (hue < 0f)
			{
				hue += 360f;
			}
			if (lightness < 0.5f)
			{
				saturation = delta / (max + min);
			}
			else
			{
				saturation = delta / (2f - max - min);
			}
		}
		return new HlsColor(hue, saturation, lightness, rgb.A);
	}

	/// <summary>
	/// Wraps hue into degrees: 370 gives 10 and −30 gives 330. An input of −360 gives 360, which
	/// ToRgb folds back to sector 0 through its modulo 6.
	/// </summary>
	internal static float NormalizeHue(float hue)
	{
		if (360f <= hue)
		{
			return hue % 360f;
		}
		if (hue < 0f)
		{
			return 360f + hue % 360f;
		}
		return hue;
	}

	public Color ToRgb()
	{
		float saturation = saturationValue;
		float lightness = lightnessValue;
		float red;
		float green;
		float blue;
		if (saturation == 0f)
		{
			red = lightness;
			green = lightness;
			blue = lightness;
		}
		else
		{
			// Hue splits into six 60-degree sectors, and the fraction is the position within one.
			// Hue 30 with saturation 1 and lightness 0.5 gives sector 0, fraction 0.5, chroma 1,
			// minimum 0, maximum 1 and middle 0.5, so the colour is (255, 128, 0).
			float sector = hueValue / 60f % 6f;
			int sectorIndex = (int)Math.Floor(sector);
			float fraction = sector - (float)sectorIndex;
			float chroma;
			if (lightness < 0.5f)
			{
				chroma = 2f * saturation * lightness;
			}
			else
			{
				chroma = 2f * saturation * (1f - lightness);
			}
			float minimum = lightness - chroma / 2f;
			float maximum = chroma + minimum;
			float middle;
			// In even sectors the middle channel rises with the fraction and in odd sectors it
			// falls, so adjacent sectors meet without a jump.
			if (sectorIndex % 2 == 0)
			{
				middle = lightness + chroma * (fraction - 0.5f);
			}
			else
			{
				middle = lightness - chroma * (fraction - 0.5f);
			}
			switch (sectorIndex)
			{
			case 0:
				red = maximum;
				green = middle;
				blue = minimum;
				break;
			case 1:
				red = middle;
				green = maximum;
				blue = minimum;
				break;
			case 2:
				red = minimum;
				green = maximum;
				blue = middle;
				break;
			case 3:
				red = minimum;
				green = middle;
				blue = maximum;
				break;
			case 4:
				red = middle;
				green = minimum;
				blue = maximum;
				break;
			case 5:
				red = maximum;
				green = minimum;
				blue = middle;
				break;
			default:
				throw new ArgumentException(StringTable.GetString4(), StringTable.GetString5());
			}
		}
		return Color.FromArgb(alphaValue, (int)Math.Round((double)(red * 255f)), (int)Math.Round((double)(green * 255f)), (int)Math.Round((double)(blue * 255f)));
	}
}
