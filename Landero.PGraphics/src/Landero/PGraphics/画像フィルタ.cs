/*
 * Base class for the pixel filters. Each 適用する overload wraps the input in a FastBitmap, creates
 * the destination with CreateFrom, runs the subclass's Process with a clip rectangle and returns
 * the destination bitmap.
 */
using System.Drawing;
using Landero.WinControl;

namespace Landero.PGraphics;

public abstract class 画像フィルタ : ILanderoClass
{
	internal abstract void Process(FastBitmap source, FastBitmap destination, Rectangle clip);

	[自分を]
	public Bitmap 適用する([へ] Bitmap 画像)
	{
		FastBitmap fastBitmap = new FastBitmap(画像);
		FastBitmap fastBitmap2 = FastBitmap.CreateFrom(fastBitmap);
		// Rectangle.Empty tells Process to filter the whole image.
		Process(fastBitmap, fastBitmap2, Rectangle.Empty);
		return fastBitmap2.Bitmap;
	}

	[自分を]
	public Bitmap 適用する([へ] Bitmap 画像, [から] Point clipPoint, [だけ] Size clipSize)
	{
		FastBitmap fastBitmap = new FastBitmap(画像);
		FastBitmap fastBitmap2 = FastBitmap.CreateFrom(fastBitmap);
		Process(fastBitmap, fastBitmap2, new Rectangle(clipPoint, clipSize));
		return fastBitmap2.Bitmap;
	}

	[自分を]
	public Bitmap 適用する([へ] Bitmap 画像, [から] Point startPoint, [まで] Point endPoint)
	{
		FastBitmap fastBitmap = new FastBitmap(画像);
		FastBitmap fastBitmap2 = FastBitmap.CreateFrom(fastBitmap);
		// The end point is exclusive because Rectangle.Contains excludes the right and bottom
		// edges. A start and end both at (0, 0) make Rectangle.Empty, which filters the whole
		// image.
		Process(fastBitmap, fastBitmap2, new Rectangle(startPoint, new Size(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y)));
		return fastBitmap2.Bitmap;
	}

	protected byte Limit0to255(int num)
	{
		if (num > 255)
		{
			return byte.MaxValue;
		}
		if (num < 0)
		{
			return 0;
		}
		return (byte)num;
	}
}
