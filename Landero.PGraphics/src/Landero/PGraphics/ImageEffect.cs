/*
 * Exposes one-call image effects. Each method creates the matching filter, sets its parameter,
 * applies it to the whole image and returns a new bitmap. Ranges are checked either here or in the
 * filter's property setters, which throw LanderoException. 合成 instead blends two images directly.
 */
using System.Drawing;
using Landero.WinControl;
using Strings;

namespace Landero.PGraphics;

[種類("画像効果", ClassLoadMode.Default, DocUrl = "/pgraphics/imageeffect.htm")]
public class ImageEffect : ILanderoStaticClass
{
	[自分("として")]
	public Bitmap 明るく([を] Bitmap 画像, [だけ] int 明るさ)
	{
		基本フィルタ 基本フィルタ = new 基本フィルタ();
		基本フィルタ.明るさ = 明るさ;
		return 基本フィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap コントラスト調整([を] Bitmap 画像, [だけ] int コントラスト)
	{
		基本フィルタ 基本フィルタ = new 基本フィルタ();
		基本フィルタ.コントラスト = コントラスト;
		return 基本フィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap ガンマ補正([を] Bitmap 画像, [だけ] double ガンマ値)
	{
		基本フィルタ 基本フィルタ = new 基本フィルタ();
		基本フィルタ.ガンマ値 = ガンマ値;
		return 基本フィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap エンボス加工([を] Bitmap 画像)
	{
		エンボスフィルタ エンボスフィルタ = new エンボスフィルタ();
		return エンボスフィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap グレイスケール化([を] Bitmap 画像)
	{
		グレイスケールフィルタ グレイスケールフィルタ = new グレイスケールフィルタ();
		return グレイスケールフィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap ネガポジ反転([を] Bitmap 画像)
	{
		ネガポジフィルタ ネガポジフィルタ = new ネガポジフィルタ();
		return ネガポジフィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap 鮮明化([を] Bitmap 画像)
	{
		鮮明化フィルタ 鮮明化フィルタ = new 鮮明化フィルタ();
		return 鮮明化フィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap ソラリゼーション([を] Bitmap 画像, [で][省略(128)] int しきい値)
	{
		if (しきい値 < 0 || 255 < しきい値)
		{
			throw new LanderoException(StringTable.GetString6());
		}
		ソラリゼーションフィルタ ソラリゼーションフィルタ = new ソラリゼーションフィルタ();
		ソラリゼーションフィルタ.しきい値 = しきい値;
		return ソラリゼーションフィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap セピア化([を] Bitmap 画像)
	{
		セピアフィルタ セピアフィルタ = new セピアフィルタ();
		return セピアフィルタ.適用する(画像);
	}

	[自分("として")]
	[手順名("モザイクを", "かける")]
	public Bitmap モザイクをかける([を] Bitmap 画像, [だけ] int 強さ)
	{
		// Strengths below 2 are rejected; a strength of 1 would give one-pixel blocks and leave
		// the image unchanged.
		if (強さ < 2)
		{
			throw new LanderoException(StringTable.GetString7());
		}
		モザイクフィルタ モザイクフィルタ = new モザイクフィルタ();
		モザイクフィルタ.強さ = 強さ;
		return モザイクフィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap ぼかす([を] Bitmap 画像, [だけ] [省略(1)] int 強さ)
	{
		ぼかしフィルタ ぼかしフィルタ = new ぼかしフィルタ();
		ぼかしフィルタ.強さ = 強さ;
		return ぼかしフィルタ.適用する(画像);
	}

	[自分("として")]
	public Bitmap 合成([と] Bitmap 画像1, [を] Bitmap 画像2, [で] int 割合)
	{
		FastBitmap fastBitmap = new FastBitmap(画像1);
		FastBitmap fastBitmap2 = new FastBitmap(画像2);
		FastBitmap fastBitmap3 = FastBitmap.CreateFrom(fastBitmap);
		Color[,] colorArray = fastBitmap.GetColorArray();
		Color[,] colorArray2 = fastBitmap2.GetColorArray();
		int width = 画像1.Width;
		int height = 画像1.Height;
		// 割合 is the percentage of 画像2 in the blend. Channels 200 and 100 at 25 give 100 × 0.25 +
		// 200 × 0.75 = 175; at 0 the result is 画像1 and at 100 it is 画像2. Both arrays are indexed
		// over 画像1's width and height.
		float ratio = (float)割合 / 100f;
		float rest = 1f - ratio;
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				Color color = colorArray[i, j];
				Color color2 = colorArray2[i, j];
				int red = (int)((float)(int)color2.R * ratio + (float)(int)color.R * rest);
				int green = (int)((float)(int)color2.G * ratio + (float)(int)color.G * rest);
				int blue = (int)((float)(int)color2.B * ratio + (float)(int)color.B * rest);
				// Results are truncated toward zero, and the three-argument FromArgb makes every
				// blended pixel fully opaque.
				colorArray[i, j] = Color.FromArgb(red, green, blue);
			}
		}
		// The blended colours overwrite 画像1's array, which is then written into the copy created
		// from it.
		fastBitmap3.SetColorArray(colorArray);
		return fastBitmap3.Bitmap;
	}
}
