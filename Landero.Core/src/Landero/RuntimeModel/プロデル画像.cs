/*
 * Wraps a System.Drawing Image as a script value. Constructors take an Image, a file path or
 * bytes, and the instance members read, edit, encode or convert that single Image held in
 * m_managedValue. Pixel access and cropping need a Bitmap, so other image kinds are either
 * converted first or rejected. Saving and byte export choose an encoder through GetFormat, and the
 * text from 内容 is reused by Compare and by the String conversion.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.WinControl
{
	/// <summary>
	/// 画像を表します。
	/// </summary>
	[対応型(typeof(Image))]
	[変換型(typeof(Bitmap))]
	[種類("画像", DocUrl = "html/primitive/image.htm")]
	public sealed class プロデル画像 : PObjectPlugin, IPPrimitiveClass
	{
		/// <summary>
		/// Held by reference, not copied, so an Image handed out by ToManagedValue shares pixel
		/// edits made through 設定する.
		/// </summary>
		internal Image m_managedValue;
		internal プロデル画像(Image value)
		{
			m_managedValue = value;
		}
		public プロデル画像(string ファイル名)
		{
			m_managedValue = Image.FromFile(ファイル名);
		}
		public プロデル画像(byte[] バイナリデータ)
		{
			MemoryStream stream = new MemoryStream(バイナリデータ);
			// The stream is left open. An Image made by Image.FromStream needs its stream kept
			// open for the image's whole lifetime.
			m_managedValue = Image.FromStream(stream);
		}

		/// <summary>
		/// A copy of the image turned by angle degrees clockwise about its centre, on a canvas just
		/// large enough to hold it (PGraphics 画像方向.回転).
		/// </summary>
		[除外]
		public static Image Rotate(Image image, float angle)
		{
			// Worked example at 45°: cos and sin are both about 0.7071, so a 100×50 image needs
			// 150×0.7071 ≈ 106.07, which becomes a 107×107 canvas. At 90° it simply becomes
			// 50×100.
			double radians = angle * Math.PI / 180;
			double cos = Math.Abs(Math.Cos(radians));
			double sin = Math.Abs(Math.Sin(radians));
			// Rounding error of the sine and cosine (cos 90° is not exactly 0) must not add a pixel.
			int width = Math.Max(1, (int)Math.Ceiling(Math.Round(image.Width * cos + image.Height * sin, 6)));
			int height = Math.Max(1, (int)Math.Ceiling(Math.Round(image.Width * sin + image.Height * cos, 6)));
			Bitmap result = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(result))
			{
				// Moving the origin to the canvas centre before rotating makes the image turn
				// about its own centre. Drawing it at minus half its size centres it on that
				// origin.
				g.TranslateTransform(width / 2f, height / 2f);
				g.RotateTransform(angle);
				g.DrawImage(image, -image.Width / 2f, -image.Height / 2f, image.Width, image.Height);
			}
			return result;
		}

		[自分("を")]
		[動詞("保存")]
		public void 保存([へ] string ファイル名)
		{
			m_managedValue.Save(ファイル名);
		}
		[自分("を")]
		[動詞("保存")]
		public void 保存([へ] string ファイル名, [として] string 拡張子)
		{
			m_managedValue.Save(ファイル名, GetFormat(拡張子));
		}
		private ImageFormat GetFormat(string 拡張子)
		{
			// The match ignores case. An extension given with a leading dot, such as ".png", or
			// "tif" or any unknown text falls to BMP. A null extension throws.
			switch (拡張子.ToLower())
			{
				case "gif":
					return ImageFormat.Gif;
				case "jpg":
				case "jpeg":
					return ImageFormat.Jpeg;
				case "png":
					return ImageFormat.Png;
				case "wmf":
					return ImageFormat.Wmf;
				case "emf":
					return ImageFormat.Emf;
				case "tiff":
					return ImageFormat.Tiff;
				default:
					return ImageFormat.Bmp;
			}
		}

		[動詞("切り取る")]
		[自分("から")]
		public Bitmap 切り取る([を] Rectangle 位置と大きさ)
		{
			return 切り取る2(位置と大きさ);
		}

		[動詞("切り取る")]
		public Bitmap 切り取る2([自分連体詞("を")] Rectangle 位置と大きさ)
		{
			if (m_managedValue is Bitmap)
			{
				Bitmap source = m_managedValue as Bitmap;
				// Bitmap.Clone needs the rectangle to lie within the image, or it throws.
				return source.Clone(位置と大きさ, source.PixelFormat);
			}
			else
			{
				// Images that are not bitmaps, such as metafiles, are first rasterised to a new
				// Bitmap at their own size.
				Bitmap source = new Bitmap(m_managedValue);
				return source.Clone(位置と大きさ, source.PixelFormat);
			}
		}


		[自分("にて")]
		[手順名("色を", "取得する")]
		public Color 色を取得する2([から] Point 位置)
		{
			return 色を取得する(位置);
		}

		[手順名("色を", "取得する")]
		public Color 色を取得する([自分連体詞("から")] Point 位置)
		{
			// GetPixel needs X and Y inside the image. Images that are not bitmaps raise a
			// LanderoException instead of being converted.
			if (m_managedValue is Bitmap)
				return (m_managedValue as Bitmap).GetPixel(位置.X, 位置.Y);
			else
				throw new LanderoException("この画像からは色を取得できません。");
		}

		[手順名("設定する")]
		[自分("にて")]
		public void 設定する2([へ] Point 位置と大きさ, [を] Color 色)
		{
			設定する(位置と大きさ, 色);
		}
		[手順名("設定する")]
		public void 設定する([自分連体詞("へ")] Point 位置と大きさ, [を] Color 色)
		{
			if (m_managedValue is Bitmap)
				(m_managedValue as Bitmap).SetPixel(位置と大きさ.X, 位置と大きさ.Y, 色);
			else
				throw new LanderoException("この画像からは色を取得できません。");

		}


		[自分("を")]
		public byte[] バイナリ配列で取得([として] string 拡張子)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				m_managedValue.Save(stream, GetFormat(拡張子));
				return stream.ToArray();
			}
		}

		[設定項目("内容")]
		public string 内容
		{
			get
			{
				// Tag is set only by the 内容 setter, so an image loaded that way reports its file
				// path. Any other image is encoded as a BMP and returned as "MIME:" followed by
				// Base64.
				if (m_managedValue.Tag != null)
					return m_managedValue.Tag.ToString();
				using (MemoryStream stream = new MemoryStream())
				{
					m_managedValue.Save(stream, ImageFormat.Bmp);
					return "MIME:" + Convert.ToBase64String(stream.ToArray());
				}
			}
			set
			{
				// The value is always treated as a file path, so a "MIME:" string from the getter
				// cannot be fed back here.
				m_managedValue = Image.FromFile(value);
				m_managedValue.Tag = value;
			}
		}
		[設定項目("大きさ")]
		public Size 大きさ
		{
			get { return m_managedValue.Size; }
		}
		[設定項目("幅")]
		public int 幅
		{
			get { return m_managedValue.Width; }
		}
		[設定項目("高さ")]
		public int 高さ
		{
			get { return m_managedValue.Height; }
		}

		[設定項目]
		public System.Collections.Generic.Dictionary<int, string> Exif情報一覧
		{
			get
			{
				System.Collections.Generic.Dictionary<int, string> result = new System.Collections.Generic.Dictionary<int, string>();
				// Each property ID keeps its last written value. Types 3, 4, 5 and 10 read only
				// the first value, and BitConverter uses the machine's byte order. For example, a
				// rational stored as the bytes 1,0,0,0,100,0,0,0 becomes "1/100" on a
				// little-endian machine.
				foreach (PropertyItem item in m_managedValue.PropertyItems)
				{
					if (item.Type == 2)
					{
						string str = Encoding.ASCII.GetString(item.Value);
						result[item.Id] = str.Trim('\0');
						continue;
					}
					if (item.Type == 3)
					{
						result[item.Id] = BitConverter.ToUInt16(item.Value, 0).ToString();
						continue;
					}
					if (item.Type == 4)
					{
						result[item.Id] = BitConverter.ToUInt32(item.Value, 0).ToString();
						continue;
					}
					if (item.Type == 5)
					{
						uint upper = BitConverter.ToUInt32(item.Value, 0);
						uint lower = BitConverter.ToUInt32(item.Value, 4);
						result[item.Id] = string.Format("{0}/{1}", upper, lower);
						continue;
					}
					else if (item.Type == 10)
					{
						int upper = BitConverter.ToInt32(item.Value, 0);
						int lower = BitConverter.ToInt32(item.Value, 4);
						result[item.Id] = string.Format("{0}/{1}", upper, lower);
						continue;
					}
					else
					{
						// Any other type is listed byte by byte in decimal. For example, the bytes
						// 0,2,2,0 become "0,2,2,0".
						string[] str = new string[item.Value.Length];
						int i = 0;
						foreach (byte val in item.Value)
							str[i++] = val.ToString();
						result[item.Id] = string.Join(",", str);
					}
				}
				return result;
			}
		}

		#region プロデル形式の値に必須のメソッド

		public bool Compare(IPValueType value, OperatorTypes compareType)
		{
			// A value that is not an image returns false even when the comparison asks for
			// inequality.
			if (!(value is プロデル画像))
				return false;
			プロデル画像 that = value as プロデル画像;
			bool result = (this == value);
			if (!result)
			{
				result = (this.m_managedValue == that.m_managedValue);
				if (!result)
				{
					// As a last resort the two images' 内容 text is compared. Two distinct images
					// with equal BMP encodings therefore count as equal, as do two loaded from the
					// same path.
					result = 内容 == that.内容;
				}
			}
			// Every compareType other than Equal is treated as the negation of equality.
			return compareType == OperatorTypes.Equal ? result : !result;
		}
		[除外]
		public PPrimitiveType PrimitiveType
		{
			get { return PPrimitiveType.Image; }
		}

		#endregion // プロデル形式の値に必須のメソッド

		#region 管理型の値に必須のメソッド

		/// <summary>
		/// Reports success even when the conversion gives null for an unsupported type.
		/// </summary>
		public override bool ToManagedValue(Type managedType, out object result) { result = ToManagedValue(managedType); return true; }

		public object ToManagedValue(Type managedType)
		{
			if (WKTypes.ILanderoValue.IsAssignableFrom(managedType))
				return this;
			if (managedType == typeof(Image))
				return m_managedValue;
			// A Bitmap returns the shared instance. Other images return a new converted copy that
			// does not share later edits.
			if (managedType == typeof(Bitmap))
				return m_managedValue as Bitmap ?? new Bitmap(m_managedValue);
			if (managedType == WKTypes.String)
				return 内容;
			return null;
		}

		#endregion // 管理型の値に必須のメソッド

	}
}
