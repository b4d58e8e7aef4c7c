using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// Text forms of the value types the script classes wrap.
	/// </summary>
	internal static class CommonTypes
	{
		/// <summary>
		/// Colours as text: the Japanese colour names of RdrColorTable, .NET colour names, or a code
		/// "#RRGGBB" / "#AARRGGBB".
		/// </summary>
		internal static class ColorType
		{
			internal static string ToString(Color color)
			{
				foreach (PropertyInfo property in typeof(RdrColorTable).GetProperties(BindingFlags.Public | BindingFlags.Static))
				{
					if (((Color)property.GetValue(null, null)).ToArgb() == color.ToArgb())
					{
						return property.Name;
					}
				}
				return color.A == 255 ? "#" + (color.ToArgb() & 0xFFFFFF).ToString("X6") : "#" + color.ToArgb().ToString("X8");
			}

			internal static object FromString(string value)
			{
				string text = value.Trim();
				PropertyInfo property = typeof(RdrColorTable).GetProperty(text, BindingFlags.Public | BindingFlags.Static);
				if (property != null)
				{
					return property.GetValue(null, null);
				}
				if (text.StartsWith("#"))
				{
					int argb = int.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					return text.Length == 7 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
				}
				Color color = Color.FromName(text);
				if (!color.IsKnownColor)
				{
					throw new FormatException(value);
				}
				return color;
			}
		}
	}
}
