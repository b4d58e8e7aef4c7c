/*
 * Exposes image rotation to scripts. One overload forwards an arbitrary angle to プロデル画像.Rotate;
 * the other turns a right-angle rotation plus a direction word into a GDI+ RotateFlipType and
 * applies it.
 */
using System.Drawing;
using System.Windows.Forms;
using Landero.WinControl;
using Strings;

namespace Landero.PGraphics
{
	[説明("画像方向")]
	public class 画像方向 : ILanderoStaticClass, ILanderoClass
	{
		[自分で]
		public Image 回転([を]Image 元画像,[だけ]int 角度)
		{
			return プロデル画像.Rotate(元画像,(float)角度);
		}

		[自分で]
		public Image 回転([を]Image 元画像,[だけ]int 角度,[へ]string 方向)
		{
			// A direction word that matches no entry leaves this value in place, so the image
			// comes back unturned.
			RotateFlipType rft = RotateFlipType.RotateNoneFlipNone;

			//角度を調べる
			switch(角度)
			{
				case 180: //180度
					if(方向 == StringTable.GetString9())
					{
						rft = RotateFlipType.Rotate180FlipNone;
					}
					else if(方向 == StringTable.GetString10())
					{
						rft = RotateFlipType.Rotate180FlipX;
					}
					else if(方向 == StringTable.GetString11())
					{
						rft = RotateFlipType.RotateNoneFlipNone;
					}
					else if(方向 == StringTable.GetString12())
					{
						rft = RotateFlipType.RotateNoneFlipX;
					}
					break;
				case 270: //270度
					if(方向 == StringTable.GetString9())
					{
						rft = RotateFlipType.Rotate270FlipNone;
					}
					else if(方向 == StringTable.GetString10())
					{
						rft = RotateFlipType.Rotate270FlipX;
					}
					else if(方向 == StringTable.GetString11())
					{
						rft = RotateFlipType.Rotate90FlipNone;
					}
					else if(方向 == StringTable.GetString12())
					{
						rft = RotateFlipType.Rotate90FlipX;
					}
					break;
				case 90: //90度
					if(方向 == StringTable.GetString9())
					{
						rft = RotateFlipType.Rotate90FlipNone;
					}
					else if(方向 == StringTable.GetString10())
					{
						rft = RotateFlipType.Rotate90FlipX;
					}
					else if(方向 == StringTable.GetString11())
					{
						rft = RotateFlipType.Rotate270FlipNone;
					}
					else if(方向 == StringTable.GetString12())
					{
						rft = RotateFlipType.Rotate270FlipX;
					}
					break;
				// Any angle other than 90, 180 or 270, such as 45, lands here and is treated as 0;
				// its first check uses entry 13 rather than 9, and its third entry gives a 180
				// turn.
				default: //0度:そのまま
					if(方向 == StringTable.GetString13())
					{
						rft = RotateFlipType.RotateNoneFlipNone;
					}
					else if(方向 == StringTable.GetString10())
					{
						rft = RotateFlipType.RotateNoneFlipX;
					}
					else if(方向 == StringTable.GetString11())
					{
						rft = RotateFlipType.Rotate180FlipNone;
					}
					else if(方向 == StringTable.GetString12())
					{
						rft = RotateFlipType.Rotate180FlipX;
					}
					break;
			}
			// RotateFlip changes the passed image itself, so the caller's image is modified and
			// the same object is returned.
			元画像.RotateFlip(rft);
			return 元画像;
		}
	}

	public sealed class RotateImage
	{
	}
}
