/*
 * Converts between System.Drawing fonts and the comma-separated text form "name,size[,styles]",
 * where styles are Japanese words joined by plus signs. FromString and ToString are inverses over
 * that form. FromLanderoValue accepts script values and hands string values to the same parser.
 */
using System;
using Landero.CoreLibrary;
using Landero.TypeModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace Landero.WinControl
{
    public class FontConverter : IPStringConverter, IPConverter
    {
        public FontConverter()
        {
        }

        #region IPStringConverter メンバ

        /// <summary>
        /// For example, "name,12,太字+斜体" gives size 12 with Bold and Italic. With only a name, the
        /// size is the default control font's size.
        /// </summary>
        public object FromString(string value, Type outputType)
        {
            string[] ary = value.Split(',');
            float size;
            // If the size part does not parse, TryParse leaves size at 0.
            if (ary.Length > 1) float.TryParse(ary[1], out size);
            else size = Control.DefaultFont.Size;

            FontStyle style = FontStyle.Regular;
            if (ary.Length > 2)
            {
                // Both the ASCII and full-width plus signs separate styles. Unrecognised words are
                // ignored, so the style stays Regular for them.
                string[] ss = ary[2].Split('+', '＋');

                for (int i = 0; i < ss.Length; i++)
                {
                    if (ss[i] == "太字")
                        style |= FontStyle.Bold;
                    if (ss[i] == "斜体")
                        style |= FontStyle.Italic;
                    if (ss[i] == "取消線")
                        style |= FontStyle.Strikeout;
                    if (ss[i] == "下線")
                        style |= FontStyle.Underline;
                }
            }

            return new Font(ary[0], size, style);
        }

        public ILanderoValue ToLanderoValue(object value)
        {
            return new フォント((Font)value);
        }

        public object FromLanderoValue(ILanderoValue value, Type outputType)
        {
            // A null value gives null rather than a default font. String values go through the
            // text parser. Other values try their own managed conversion first and then fall back
            // to the general converter.
            if (value == null) return null;
            else if (value is 文字列) return FromString(((文字列)value).内容, outputType);
            else if (value.ToManagedValue(outputType, out var v))
            {
                return v;
            }
            else return PConverter.ConvertTo(value, outputType);
        }

        /// <summary>
        /// The style part is written only for non-Regular styles, in Bold, Italic, Strikeout,
        /// Underline order, so the output parses back through FromString.
        /// </summary>
        public string ToString(object item)
        {
            Font font = (Font)item;
            string s = font.Name + "," + font.Size;
            FontStyle style = font.Style;
            if (style != FontStyle.Regular)
            {
                var ls = new List<string>();
                if ((style & FontStyle.Bold) == FontStyle.Bold) ls.Add("太字");
                if ((style & FontStyle.Italic) == FontStyle.Italic) ls.Add("斜体");
                if ((style & FontStyle.Strikeout) == FontStyle.Strikeout) ls.Add("取消線");
                if ((style & FontStyle.Underline) == FontStyle.Underline) ls.Add("下線");
                s += "," + string.Join("+", ls.ToArray());
            }
            return s;
        }

        #endregion
        #region IPConverter メンバ

        /// <summary>
        /// Only strings are accepted as a source type for producing a font.
        /// </summary>
        public bool CanOutputFrom(Type type)
        {
            return type == WKTypes.String;
        }

        /// <summary>
        /// Casting between script types is not offered by this converter.
        /// </summary>
        public ILanderoValue Cast(ILanderoValue value, PType ptype)
        {
            throw new NotSupportedException();
        }

        public Type[] OutputTypes => new Type[] { typeof(Font) };

        public object Default { get => null; }
        #endregion
    }
}
