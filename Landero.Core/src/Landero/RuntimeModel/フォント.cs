/*
 * Represents a font as separate name, size and style fields that scripts can read and set, and
 * builds a System.Drawing.Font only when a managed value is requested. The 内容 property joins all
 * three into one comma-separated string and parses such a string back into the fields. Equality is
 * decided by comparing those strings.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Landero.Host;
using Toolkit=Landero.Toolkit;
using runtime=Landero.RuntimeModel;
using model=Landero.Model;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// フォント情報を扱います。フォント名、フォントサイズ、スタイルを扱います。
	/// </summary>
	/// <see cref="Font"/>
	[種類(DocUrl = "html/primitive/font.htm")]
	[対応型(typeof(Font))]
	public sealed class フォント : PObjectPlugin , IPPrimitiveClass, IPComparable
	{
		/// <summary>
		/// フォントスタイルを表します。
		/// </summary>
		[Flags]
		[列挙体(typeof(FontStyle))]
		public enum フォントスタイルenum : int
		{
			/// <summary>
			/// The flag values match System.Drawing.FontStyle bit for bit, with underline as 4 and
			/// strikeout as 8, so a value converts between the two enums without changing meaning.
			/// </summary>
			標準 = 0,
			太字 = 1 << 0,
			斜体 = 1 << 1,
			取消線 = 1 << 3,
			下線 = 1 << 2
		}

		private string m_name;
		private float m_size;
		private FontStyle m_style;

		/// <summary>
		/// フォントのサイズを取得または設定します。
		/// </summary>
		/// <see cref="Font.Size"/>
		[設定項目("サイズ")]
		public float サイズ
		{
			get
			{
				return this.m_size;
			}
			set
			{
				this.m_size = value;
			}
		}

		/// <summary>
		/// フォント名、およびサイズ、スタイルをひとつの文字列で表現したものを取得または設定します。
		/// </summary>
		/// <see cref="FontConverter"/>
		[設定項目("内容")]
		public string 内容
		{
			get
			{
				// For example, name A, size 12 and Bold plus Underline give A,12,太字+下線. Styles
				// appear in bold, italic, strikeout, underline order, and a regular style adds no
				// third part.
				string result = this.名前 + "," + this.m_size.ToString();
				if (this.m_style != 0)
				{
					List<string> list = new List<string>();
					if (((this.m_style & FontStyle.Bold) == FontStyle.Bold))
						list.Add("太字");
					if (((this.m_style & FontStyle.Italic) == FontStyle.Italic))
						list.Add("斜体");
					if (((this.m_style & FontStyle.Strikeout) == FontStyle.Strikeout))
						list.Add("取消線");
					if (((this.m_style & FontStyle.Underline) == FontStyle.Underline))
						list.Add("下線");
					result += ("," + string.Join("+", list.ToArray()));
				}
				return result;
			}
			set
			{
				string[] parts = value.Split(',');
				this.m_name = parts[0];
				float size;
				// A missing size part uses the default control font size, while a size that fails
				// to parse becomes 0, because TryParse sets its output to 0 on failure.
				if (parts.Length > 1)
				{
					float.TryParse(parts[1], out size);
				}
				else
				{
					size = Control.DefaultFont.Size;
				}
				FontStyle fontstyle = FontStyle.Regular;
				if (parts.Length > 2)
				{
					// Styles may be joined by either a half-width or a full-width plus, and
					// unknown words are ignored; a missing third part resets the style to regular.
					string[] styles = parts[2].Split('+', '＋');
					for (int i = 0; i < styles.Length; i++)
					{
						if (styles[i] == "太字")
							fontstyle |= FontStyle.Bold;
						else if (styles[i] == "斜体")
							fontstyle |= FontStyle.Italic;
						else if (styles[i] == "取消線")
							fontstyle |= FontStyle.Strikeout;
						else if (styles[i] == "下線")
							fontstyle |= FontStyle.Underline;
					}
				}
				this.m_size = size;
				this.m_style = fontstyle;
			}
		}

		/// <summary>
		/// フォント名を取得または設定します。
		/// </summary>
		/// <see cref="Font.Name"/>
		[設定項目("名前")]
		public string 名前
		{
			get { return this.m_name; }
			set { this.m_name = value; }
		}

		/// <summary>
		/// フォントのスタイルを取得または設定します。
		/// </summary>
		[設定項目("装飾")]
		public FontStyle 装飾
		{
			get
			{
				return this.m_style;
			}
			set
			{
				this.m_style = value;
			}
		}

		[除外]
		public PPrimitiveType PrimitiveType
		{
			get { return PPrimitiveType.Font; }
		}

		[除外]
		bool IPComparable.Compare(IPPrimitiveClass a, CompareTypes b)
		{
			// Only Equal tests for equality; every other compare type returns whether the strings
			// differ.
			if (b == CompareTypes.Equal)
			{
				return a.内容 == this.内容;
			}
			else
			{
				return a.内容 != this.内容;
			}
		}

		internal フォント(Font font)
		{
			this.baseObject = this;
			this.m_name = font.Name;
			this.m_size = font.Size;
			this.m_style = font.Style;
		}

		/// <summary>
		/// Only the name is set here, so size stays 0 and style stays regular until they are
		/// assigned.
		/// </summary>
		internal フォント(string fontname)
		{
			this.baseObject = this;
			m_name = fontname;
		}

		/// <summary>
		/// この主体に含まれる実データを、マネージドな値に変換して取得します。
		/// </summary>
		/// <param name="managedType">実データの取得、および生成を行う、.NET Frameworkで解釈される型を設定します。</param>
		/// <returns>
		/// 内部の値を<see cref="Font"/>で取得します。
		/// <paramref name="managedType"/>によっては、<see cref="string" />型などとして値を取得することもあります。
		/// </returns>
		public override object ToManagedValue(Type managedType)
		{
			// A new Font is created on each request; other non-string types are converted from the
			// name alone.
			if (managedType == null || managedType == typeof(Font))
			{
				Font value = new Font(this.m_name, this.m_size, this.m_style);
				return value;
			}
			else if (managedType == WKTypes.String)
			{
				return this.内容;
			}
			else
			{
				return PConverter.ChangeType(this.名前, managedType);
			}
		}
	}
}
