using System;
using System.Drawing;

using Landero.TypeModel;
using runtime=Landero.RuntimeModel;
using model=Landero.Model;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// 色情報を表す型です。色コードの他、標準的なカラー名を、日本語名で扱います。
	/// </summary>
	/// <see cref="Color"/>
	[対応型(typeof(Color))]
	[種類(DocUrl = "html/primitive/color.htm")]
	public sealed class 色情報 : PObjectPlugin , IPPrimitiveClass, IPComparable
	{
		private static Landero.TypeModel.PTypePlugin p_host = Landero.TypeModel.PluginManager.GetPType(typeof(色情報)) as Landero.TypeModel.PTypePlugin;

		/// <summary>
		/// Cached Color built from the four channel fields; GetColor rebuilds it whenever any
		/// channel has been changed through the setters.
		/// </summary>
		private Color m_name;

		/// <summary>
		/// アルファ値を取得または設定します。
		/// </summary>
		/// <see cref="Color.A"/>
		[設定項目("アルファ")]
		public int アルファ
		{
			get { return m_alpha; }
			set { m_alpha = value; }
		}
		private int m_alpha;

		/// <summary>
		/// 赤の値を取得または設定します。
		/// </summary>
		/// <see cref="Color.R"/>
		[設定項目("赤")]
		public int 赤
		{
			get { return m_red; }
			set { m_red = value; }
		}
		private int m_red;

		/// <summary>
		/// 緑の値を取得または設定します。
		/// </summary>
		/// <see cref="Color.G"/>
		[設定項目("緑")]
		public int 緑
		{
			get { return m_green; }
			set { m_green = value; }
		}
		private int m_green;

		/// <summary>
		/// 青の値を取得または設定します。
		/// </summary>
		/// <see cref="Color.B"/>
		[設定項目("青")]
		public int 青
		{
			get { return m_blue; }
			set { m_blue = value; }
		}
		private int m_blue;

		/// <summary>
		/// リスト形式で、アルファ、し、赤、し、緑、し、青の順序でRGB色コードを返します。
		/// </summary>
		[設定項目("要素")]
		public int[] 要素
		{
			get
			{
				int[] result = new int[] { m_alpha, m_red, m_green, m_blue };
				return result;
			}
			set
			{
				// Arrays with fewer than four elements are ignored silently; extra elements beyond
				// four are also ignored.
				if (value.Length > 3)
				{
					m_alpha = value[0];
					m_red = value[1];
					m_green = value[2];
					m_blue = value[3];
				}
			}
		}

		/// <summary>
		/// 色を文字列で取得または設定します。
		/// </summary>
		/// <see cref="Color.ToArgb"/>
		[設定項目("内容")]
		public string 内容
		{
			get
			{
				Color color = this.GetColor();
				string result = CommonTypes.ColorType.ToString(color);
				return result;
			}
			set
			{
				// Parsing failures come from ColorType.FromString; on success all four channel
				// fields are overwritten together.
				Color color = (Color)CommonTypes.ColorType.FromString(value);
				this.BaseColor(color);
			}
		}

		[除外]
		public PPrimitiveType PrimitiveType
		{
			get { return PPrimitiveType.Color; }
		}

		#region コンストラクタ
		public 色情報() : base(色情報.p_host)
		{
			this.baseObject = this;
		}

		public 色情報(int[] rgba)
		{
			this.baseObject = this;
			// Three elements are red, green, blue (opaque), and so are the first three of five or
			// more; four elements are read as alpha, red, green, blue; fewer than three leave the
			// color at its defaults.
			if (rgba.Length == 3 || rgba.Length > 4)
				this.BaseColor(Color.FromArgb(rgba[0], rgba[1], rgba[2]));
			else if (rgba.Length > 3)
				this.BaseColor(Color.FromArgb(rgba[0], rgba[1], rgba[2], rgba[3]));
		}

		internal 色情報(Color color)
		{
			this.baseObject = this;
			this.BaseColor(color);
		}
		#endregion // コンストラクタ

		public override bool ToManagedValue(Type managedType, out object result) { result = ToManagedValue(managedType); return true; }

		/// <summary>
		/// この主体に含まれる実データを、マネージドな値に変換して取得します。
		/// </summary>
		/// <param name="managedType">実データの取得、および生成を行う、.NET Frameworkで解釈される型を設定します。</param>
		/// <returns>
		/// 内部の値を<see cref="Color"/>で取得します。
		/// <paramref name="managedType"/>によっては、<see cref="string" />型などとして値を取得することもあります。
		/// </returns>
		public object ToManagedValue(Type managedType)
		{
			if (managedType == null || managedType == typeof(Color)) 
			{
				Color c = this.GetColor();
				return c;
			}
			else if (managedType == WKTypes.String)
			{
				return this.内容;
			}
			else 
			{
				return PConverter.ConvertTo(this.内容, managedType);
			}
		}

		private void BaseColor(Color value)
		{
			m_name = value;
			m_alpha = value.A;
			m_red = value.R;
			m_green = value.G;
			m_blue = value.B;
		}

		[除外]
		bool IPComparable.Compare(IPValueType a, OperatorTypes b)
		{
			if (b == OperatorTypes.Equal)
			{
				// Colors are compared by their text form, so two colors are equal exactly when 内容
				// renders them the same way; any type other than Equal is treated as not-equal.
				return a.内容 == this.内容;
			}
			else
			{
				return a.内容 != this.内容;
			}
		}

		private Color GetColor()
		{
			// Color.FromArgb throws when a channel lies outside 0 to 255, so out-of-range values
			// set through the properties only fail here.
			if ((m_alpha != m_name.A) || (m_red != m_name.R) || (m_green != m_name.G) || (m_blue != m_name.B))
			{
				m_name = Color.FromArgb(m_alpha, m_red, m_green, m_blue);
			}
			return m_name;
		}
	}
}
