/*
 * Converts between script font values and System.Drawing.Font. フォント keeps name, size and style in
 * separate fields so a script can set each one, and it builds a Font only in ToManagedValue. Its
 * 内容 property reads and writes all three as "name,size,styles" text. FontPConverter parses the
 * same text straight into a Font, wraps a Font as a フォント through CreatePValue, and writes a Font
 * back as text. The two parsers treat a bad size differently: 内容 falls back to the default size,
 * while TryFromString fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Landero.CoreLibrary;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.WinControl
{
    /// <summary>
    /// Script value holding a font's name, size and style separately, so each can be set before a
    /// Font is built.
    /// </summary>
    [種類(DocUrl = "/primitive/font.htm" , LoadMode=ClassLoadMode.ConstValue)]
    [対応型( typeof( Font ) )]
    [変換器( typeof( FontPConverter ) )]
    public sealed class フォント : PObjectPlugin, ILanderoClass, IPStringConvertable
    {
		/// <summary>
		/// Backing fields for 名前, サイズ and 装飾, which the setter of 内容 overwrites together.
		/// </summary>
		String name;
		private float サイズ_IVar;
		private FontStyle 装飾_IVar;

		#region ILanderoClass メンバ

		[設定項目]
        public float サイズ
        {
            get { return サイズ_IVar; }
            set { サイズ_IVar = value; }
        }

		[設定項目]
		public string 内容
		{
			get
			{
				// Format "name,size[,style＋style]", e.g. "メイリオ,9,太字＋斜体"; the same text is parsed
				// by the setter.
				string str = 名前 + "," + サイズ;
				if (装飾 != 0)
				{
					var styles = new System.Collections.Generic.List<string>();
					if ((装飾 & FontStyle.Bold) == FontStyle.Bold)
						styles.Add("太字");
					if ((装飾 & FontStyle.Italic) == FontStyle.Italic)
						styles.Add("斜体");
					if ((装飾 & FontStyle.Strikeout) == FontStyle.Strikeout)
						styles.Add("取消線");
					if ((装飾 & FontStyle.Underline) == FontStyle.Underline)
						styles.Add("下線");
					// Styles are written in a fixed order whatever order they were set in, e.g.
					// Underline|Bold gives "太字＋下線".
					str += "," + String.Join("＋", styles.ToArray());
				}
				return str;
			}
			set
			{
				// フォント名,サイズ,スタイルのパーズ
				string[] attributes = value.Split( ',' );
				// Split always returns at least one element, so the name field is always present;
				// empty text gives an empty name.
				this.名前 = attributes[0];
				float size;
				if( attributes.Length > 1 )
				{
					// An unparsable size takes the default size, as a missing one does.
					if( !float.TryParse( attributes[1], out size ) )
						size = Control.DefaultFont.Size;
				}
				else
				{
					size = Control.DefaultFont.Size;
				}

				FontStyle style = FontStyle.Regular;
				// Fields after the third are ignored, e.g. "Arial,10,太字,x" reads only "Arial",
				// "10" and "太字".
				if( attributes.Length > 2 )
				{
					// Styles may be joined with an ASCII or full-width plus; unknown words are
					// ignored.
					string[] styles = attributes[2].Split( '+', '＋' );
					for( int i = 0; i < styles.Length; i++ )
					{
						if( styles[i] == "太字" )
						{
							style |= FontStyle.Bold;
						}
						else if( styles[i] == "斜体" )
						{
							style |= FontStyle.Italic;
						}
						else if( styles[i] == "取消線" )
						{
							style |= FontStyle.Strikeout;
						}
						else if( styles[i] == "下線" )
						{
							style |= FontStyle.Underline;
						}
					}
				}
				// Style is replaced, not merged, so text with no style field clears any earlier
				// style to Regular.
				サイズ_IVar = size;
				装飾_IVar = style;
			}
		}

		[設定項目]
		public String 名前
		{
			get { return name; }
			set { name = value; }
		}

		#region FontStyle列挙体
		/// <summary>
		/// フォントの装飾を指定する列挙隊です。
		/// </summary>
		[列挙体(typeof(FontStyle))]
		[Flags]
		public enum フォントスタイルenum
		{
			/// <summary>
			/// Each member equals its FontStyle value, so casting between the two enums keeps the
			/// flags.
			/// </summary>
			標準 = (int)FontStyle.Regular,
			太字 = (int)FontStyle.Bold,
			斜体 = (int)FontStyle.Italic,
			取消線 = (int)FontStyle.Strikeout,
			下線 = (int)FontStyle.Underline,
		}
		#endregion

		/// <summary>
		/// フォントの装飾を示します。
		/// </summary>
		[設定項目]
		public FontStyle 装飾
		{
			get { return 装飾_IVar; }
			set { 装飾_IVar = value; }
		}

		internal フォント(Font font)
        {
            // The plugin is its own managed object, so the base class reads properties from this
            // instance.
            baseObject = this;
            this.name = font.Name;
            サイズ_IVar = font.Size;
            装飾_IVar = font.Style;
		}
        /// <summary>
        /// Only the name is set, so サイズ stays 0 and 装飾 stays Regular until a script assigns them.
        /// </summary>
        internal フォント(string name)
        {
            baseObject = this;
            this.name = name;
        }

        #endregion

        #region IPConvertable メンバ

        public override bool ToManagedValue( Type managedType, out Object result )
        {
			// The do/while(false) block lets each matched case break out to the shared return
			// true.
			do
			{
				if( managedType == null || managedType == typeof( Font ) )
				{
					// A null target type is treated as Font.
					result = new Font( name, サイズ_IVar, 装飾_IVar );
					break;
				}

				if( managedType == WKTypes.String )
				{
					// A string target gets the same "name,size,styles" text that 内容 produces.
					result = 内容;
					break;
				}

				// Any target other than Font or string fails the conversion.
				result = null;
				return false;
			} while( false );

			return true;
        }

        #endregion
    }

    public class FontPConverter : IPStringConverter
    {
        #region IPConverter メンバ

        public FontPConverter()
        {
        }

        /// <summary>
        /// Same "name,size,styles" format as フォント.内容, but builds the Font directly.
        /// </summary>
        public bool TryFromString(string value, Type outputType, out Object result)
        {
			// フォント名,サイズ,スタイルのパーズ
			string[] attributes = value.Split( ',' );
			float size;
			if( attributes.Length > 1 )
			{
				// Unlike the 内容 setter, an unparsable size fails the whole conversion, e.g.
				// "Arial,abc" returns false with a null result.
				if( !float.TryParse( attributes[1], out size ) )
				{
					result = null;
					return false;
				}
			}
			else
			{
				size = Control.DefaultFont.Size;
			}

			FontStyle style = FontStyle.Regular;
			if( attributes.Length > 2 )
			{
				string[] styles = attributes[2].Split( '+', '＋' );
				for( int i = 0; i < styles.Length; i++ )
				{
					if( styles[i] == "太字" )
					{
						style |= FontStyle.Bold;
					}
					else if( styles[i] == "斜体" )
					{
						style |= FontStyle.Italic;
					}
					else if( styles[i] == "取消線" )
					{
						style |= FontStyle.Strikeout;
					}
					else if( styles[i] == "下線" )
					{
						style |= FontStyle.Underline;
					}
				}
			}
			// The first field is passed as the font family name.
			result = new Font( attributes[0], size, style );
			return true;
        }

        public ILanderoValue CreatePValue( object value )
        {
            // The フォント copies the Font's name, size and style.
            return new フォント( ( Font ) value );
        }

        public bool TryConvertTo( ILanderoValue value, Type outputType, out Object result )
        {
            // A null value gives a null result and still reports success.
            if( value == null )
            {
                result = null;
            }
            else
			if( value is 文字列 )
			{
				// A script string is parsed as text; any other value converts itself.
				return TryFromString( ( ( 文字列 ) value ).内容, outputType, out result );
			}
            else
            if( value.ToManagedValue( outputType, out result ) == false )
            {
                return false;
            }
            return true;
        }

        public string ToString( object item )
        {
			var font = ( Font )item;
			// For example, a 12-point bold italic Arial gives "Arial,12,太字＋斜体".
			string str = font.Name + "," + font.Size;
			var style = font.Style;
			// Regular is 0, so a plain font writes no style field.
			if( style > 0 )
			{
				var styles = new System.Collections.Generic.List<string>();
				if( ( style & FontStyle.Bold ) == FontStyle.Bold )
					styles.Add( "太字" );
				if( ( style & FontStyle.Italic ) == FontStyle.Italic )
					styles.Add( "斜体" );
				if( ( style & FontStyle.Strikeout ) == FontStyle.Strikeout )
					styles.Add( "取消線" );
				if( ( style & FontStyle.Underline ) == FontStyle.Underline )
					styles.Add( "下線" );
				str += "," + String.Join( "＋", styles.ToArray() );
			}

			return str;
        }

        public bool CanConvert( Type fromType, Type toType )
        {
            // Both plain strings and script 文字列 values are accepted as sources.
            return fromType == WKTypes.String || fromType == typeof( 文字列 );
        }

		public bool Cast( ILanderoValue value, PType ptype, out ILanderoValue result)
		{
			result = null;
			return false;
		}

		public Type[] OutputTypes
        {
            // The converter is registered for both the library Font and the script フォント type.
            get { return new Type[] { typeof( Font ), typeof( フォント ) }; }
        }

        public object Default
        {
            // There is no default font, so null is returned.
            get { return null; }
        }

        #endregion
    }
}
