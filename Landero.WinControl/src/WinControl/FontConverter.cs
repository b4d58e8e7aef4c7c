/*
 * Converts between System.Drawing Font objects and a comma-separated text form of name, size and
 * style tokens, with the tokens joined by '+'. FromString parses that text, and ToString writes
 * the same layout back, so the two round-trip. FromLanderoValue sends 文字列 values through
 * FromString and tries the value's own managed conversion for everything else before falling back
 * to PConverter.ConvertTo.
 */
using Landero;
using Landero.TypeModel;
using Landero.CoreLibrary;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Landero.WinControl {
	public class FontConverter:IPStringConverter, IPConverter {
		public FontConverter() { }
		public object FromString(string value, Type outputType) {
			var sp = value.Split(',');
			float size;
			// With "Arial,12" the size is 12. With just "Arial" the size comes from
			// Control.DefaultFont.
			if (sp.Length > 1) {
				float.TryParse(sp[1], out size);
			} else {
				size = Control.DefaultFont.Size;
			}
			FontStyle style = FontStyle.Regular;
			if (sp.Length > 2) {
				// Style tokens may be separated by either an ASCII plus or a full-width plus.
				// Unrecognised tokens are skipped, so "Arial,10,x" stays Regular.
				var splited = sp[2].Split(new char[] { '+', '＋' });
				for (int i = 0; i < splited.Length; i++) {
					if (splited[i] == "太字") {
						style = style | FontStyle.Bold;
					} else if (splited[i] == "斜体") {
						style = style | FontStyle.Italic;
					} else if (splited[i] == "取消線") {
						style = style | FontStyle.Strikeout;
					} else if (splited[i] == "下線") {
						style = style | FontStyle.Underline;
					}
				}
			}
			return new Font(sp[0], size, style);
		}
		public ILanderoValue ToLanderoValue(object value) {
			return new フォント((Font)value);
		}
		public object FromLanderoValue(ILanderoValue value, Type outputType) {
			if (value == null) {
				return null;
			}
			if (value is 文字列) {
				return FromString(((文字列)value).内容, outputType);
			} else {
				// The value's own conversion wins when it succeeds; PConverter.ConvertTo is only
				// the fallback.
				if (((IPConvertable)value).ToManagedValue(outputType, out object o)) {
					return o;
				}
				return PConverter.ConvertTo(value, outputType);
			}
		}
		public string ToString(object item) {
			var f = (Font)item;
			var s = f.Name + "," + f.Size.ToString();
			var style = f.Style;
			// A Regular font is written as just "name,size", which FromString reads back as
			// Regular because no third part exists.
			if (style != FontStyle.Regular) {
				var ss = new List<string>();
				if ((style & FontStyle.Bold) == FontStyle.Bold) {
					ss.Add("太字");
				}
				if ((style & FontStyle.Italic) == FontStyle.Italic) {
					ss.Add("斜体");
				}
				if ((style & FontStyle.Strikeout) == FontStyle.Strikeout) {
					ss.Add("取消線");
				}
				if ((style & FontStyle.Underline) == FontStyle.Underline) {
					ss.Add("下線");
				}
				s += "," + string.Join("+", ss.ToArray());
			}
			return s;
		}
		/// <summary>
		/// Only string input is reported as convertible.
		/// </summary>
		public bool CanOutputFrom(Type type) {
			return type == WKTypes.String;
		}
		public bool CanConvertTo(Type managedType) {
			return false;
		}
		public ILanderoValue Cast(ILanderoValue value, PType ptype) {
			throw new NotSupportedException();
		}

		public Type[] OutputTypes {
			get {
				return new Type[] { typeof(Font) };
			}
		}

		public object Default {
			get {
				return null;
			}
		}
	}
}
