/*
 * Wraps a System.Drawing.Icon as a script value that can be built from an existing Icon, an icon
 * file or a byte array. The file name is kept only when the icon came from a file, through the
 * constructor or the 内容 setter. 内容 gives that name, or else the icon's saved bytes as text.
 * Comparison and conversion to .NET types both rest on IconImage and 内容.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.WinControl
{
	/// <summary>
	/// アイコン型です。
	/// </summary>
	[対応型(typeof(System.Drawing.Icon))]
	[種類()]
	public sealed class プロデルアイコン : PObjectPlugin, IPPrimitiveClass
	{
		public System.Drawing.Icon IconImage;
		/// <summary>
		/// Stays null for icons built from an Icon or from bytes, which makes 内容 fall back to
		/// base64.
		/// </summary>
		private string fileName;

		public プロデルアイコン(System.Drawing.Icon value)
		{
			IconImage = value;
		}

		/// <summary>
		///  「プロデルアイコン」型のインスタンスを生成します。
		/// </summary>
		/// <param name="ファイル名">アイコンファイル名</param>
		public プロデルアイコン(string ファイル名)
		{
			IconImage = new System.Drawing.Icon(ファイル名);
			fileName = ファイル名;
		}

		public プロデルアイコン(byte[] バイナリデータ)
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream(バイナリデータ);
			IconImage = new System.Drawing.Icon(ms);
		}

		/// <summary>
		/// アイコンファイルを保存します。
		/// </summary>
		/// <param name="ファイル名">保存するアイコンのファイル名</param>
		[自分("を")]
		public void 保存([へ]
		string ファイル名)
		{
			// FileMode.CreateNew throws an IOException when the file already exists, so saving
			// never overwrites a file.
			using (System.IO.FileStream fs = new System.IO.FileStream(ファイル名, FileMode.CreateNew))
			{
				this.IconImage.Save(fs);
			}
		}

		[自分("を")]
		public byte[] バイナリ配列で取得()
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				this.IconImage.Save(ms);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// アイコンを「プロデル画像」に変換します。
		/// </summary>
		[自分("を")]
		public System.Drawing.Image 画像化()
		{
			return IconImage.ToBitmap();
		}

		#region プロパティ
		/// <summary>
		/// アイコンの内容物を文字列で返却します。
		/// </summary>
		public string 内容
		{
			get
			{
				if (this.fileName != null)
				{
					return this.fileName;
				}
				// Without a file name, the text is "MIME:" followed by the base64 of the bytes
				// Icon.Save writes.
				string base64Str;
				using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
				{
					this.IconImage.Save(stream);
					base64Str = System.Convert.ToBase64String(stream.ToArray());
				}
				return "MIME:" + base64Str;
			}
			set
			{

				// The value is opened as a file path and kept, so the getter returns that same
				// path afterwards.
				this.IconImage = new System.Drawing.Icon(value);
				this.fileName = value;
			}
		}

		/// <summary>
		/// アイコンの幅と高さを取得します。
		/// </summary>
		public System.Drawing.Size 大きさ
		{
			get { return IconImage.Size; }
		}

		/// <summary>
		/// アイコンの幅を取得します。
		/// </summary>	
		public int 幅
		{
			get { return IconImage.Width; }
		}

		/// <summary>
		///	アイコンの高さを取得します。
		/// </summary>
		public int 高さ
		{
			get { return IconImage.Height; }
		}

		public IntPtr ハンドル
		{
			get
			{
				return IconImage.Handle;
			}
		}

		#endregion	

		#region IPComparable メンバ

		bool IPComparable.Compare(IPValueType a, OperatorTypes b)
		{
			// A non-icon operand gives false for every operator, Equal and NotEqual alike.
			if (!(a is プロデルアイコン))
			{
				return false;
			}

			プロデルアイコン arg = a as プロデルアイコン;
			// Two icons match when they are the same wrapper, share one Icon object, or have the
			// same 内容 text. Any operator other than Equal returns the negation.
			bool flag = this == a ? true : (this.IconImage == arg.IconImage ? true : 内容 == arg.内容);
			if (b == OperatorTypes.Equal)
			{
				return flag;
			}
			else
			{
				return !flag;
			}
		}


		#endregion

		/// <summary>
		/// 対応する.NET Framework の型にある値を抽出します。
		/// </summary>
		public override bool ToManagedValue(Type managedType, out object result) { result = ToManagedValue(managedType); return true; }

		public object ToManagedValue(Type managedType)
		{
			object result;
			if (WKTypes.ILanderoValue == managedType)
			{
				result = this;
			}
			else if (typeof(System.Drawing.Icon) == managedType)
			{
				result = IconImage;
			}
			else if (typeof(System.Drawing.Image) == managedType)
			{
				// ToBitmap builds a new Bitmap on each call.
				result = IconImage.ToBitmap();
			}
			else if (managedType == WKTypes.String)
			{
				result = 内容;
			}
			else
			{
				// Types not listed here give null, yet the override above still reports success by
				// returning true.
				result = null;
			}
			return result;
		}

		#region IPPrimitiveClass メンバ

		[除外]
		public PPrimitiveType PrimitiveType
		{
			get { return PPrimitiveType.Icon; }
		}

		#endregion
	}
}
