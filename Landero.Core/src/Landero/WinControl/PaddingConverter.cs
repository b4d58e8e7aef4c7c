/*
 * Converts between Windows Forms Padding values and either comma-separated text or integer arrays
 * from script. Four or more numbers give left, top, right and bottom; fewer give one value for all
 * sides. Cast chains FromLanderoValue and ToLanderoValue, so any accepted input comes back wrapped
 * as the script's padding type.
 */
using System;
using Landero;
using Landero.CoreLibrary;
using Landero.TypeModel;
using System.Windows.Forms;
using System.Reflection;
using Brirevo;

namespace Landero.WinControl
{
    public class PaddingConverter : IPStringConverter, IPConverter
    {
        public PaddingConverter()
        {
        }

        #region IPStringConverter メンバ

        public object FromString(string value, Type outputType)
        {
            // An empty string gives Padding.Empty rather than failing on parsing.
            if (value.Length == 0) return Padding.Empty;
            var ary = StringUtils.SplitComma(value); //区切り

            // Only the first four parts are read, so "1,2,3,4,5" is Padding(1,2,3,4). With two or
            // three parts, as in "5,6", every side becomes 5 and the rest is ignored.
            if (ary.Length > 3)
            {
                int[] ds = new int[4];
                for (int i = 0; i < ary.Length && i < 4; i++) ds[i] = StringNumber.ToInt(ary[i]);
                return new Padding(ds[0], ds[1], ds[2], ds[3]);
            }
            else
            {
                return new Padding(StringNumber.ToInt(ary[0]));
            }
        }

        public ILanderoValue ToLanderoValue(object value)
        {
            return new 内余白((Padding)value);
        }

        public object FromLanderoValue(ILanderoValue value, Type outputType)
        {
            if (value == null) return Padding.Empty;
            object v;
            // Arrays follow the same four-or-one rule as FromString. An empty array is rejected
            // with an error asking for four integers.
            if (value is 配列ベース && value.ToManagedValue(WKTypes.ArrayInt, out v))
            {
                int[] ds = v as int[];

                if (ds.Length > 3)
                {
                    return new Padding(ds[0], ds[1], ds[2], ds[3]);
                }
                else if (ds.Length >= 1)
                {
                    return new Padding(ds[0]);
                }
                else
                {
                    throw new LanderoException("余白を指定する時は、4つの整数型の要素を持つ配列を指定してください。");
                }
            }
            else if (value.ToManagedValue(outputType, out v))
            {
                return v;
            }

            // Values that convert neither as an array nor directly give Padding.Empty instead of
            // an error.
            return Padding.Empty;
        }

        public string ToString(object item)
        {
            Padding p = (Padding)item;
            // All is -1 when the sides differ, so all four are written out in the left, top, right,
            // bottom order FromString reads.
            if (p.All == -1) return "{" + p.Left + "," + p.Top + "," + p.Right + "," + p.Bottom + "}";
            else return "{" + p.All + "}";
        }

        #endregion

        #region IPConverter メンバ

        public bool CanOutputFrom(Type type)
        {
            // String types and any type derived from the array base type are accepted.
            return type == WKTypes.String || (WKTypes.配列ベース.IsAssignableFrom(type));
        }

        public ILanderoValue Cast(ILanderoValue value, PType ptype)
        {
            object v = this.FromLanderoValue(value, typeof(Padding));
            return this.ToLanderoValue(v);
        }

        public Type[] OutputTypes => new Type[] { typeof(Padding), typeof(内余白) };

        public object Default { get => Padding.Empty; }
        #endregion
    }
}
