/*
 * Converts between Windows Forms Keys values and the engine's values and strings. Keys values are
 * wrapped as 列挙値 on the way in and read back through PConverter. Strings are parsed by enum member
 * name. Display text comes from GetKeyString, which looks up a shared static table of arrows,
 * digits and named keys and otherwise falls back to the enum name. The table is filled by the
 * first constructor call, so GetKeyString returns only enum names until an instance has been
 * built.
 */
using Landero.CoreLibrary;
using PTypeModel = Landero.TypeModel.PType;

namespace Landero
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;

    public class キー列挙体変換器 : IPStringConverter, IPConverter
    {
        public キー列挙体変換器()
        {
            // The table is static, so this Count check fills it only on the first construction;
            // later instances reuse the same entries.
            if (変換元.Count == 0)
            {
                変換元[Keys.Left] = "←";
                変換元[Keys.Up] = "↑";
                変換元[Keys.Right] = "→";
                変換元[Keys.Down] = "↓";
                変換元[Keys.Space] = "スペース";
                // Keys.Return and Keys.Enter share one value, so both display as "Enter".
                変換元[Keys.Return] = "Enter";
                変換元[Keys.Escape] = "Escape";
                変換元[Keys.LMenu] = "左Alt";
                変換元[Keys.RMenu] = "右Alt";
                変換元[Keys.D0] = "0";
                変換元[Keys.D1] = "1";
                変換元[Keys.D2] = "2";
                変換元[Keys.D3] = "3";
                変換元[Keys.D4] = "4";
                変換元[Keys.D5] = "5";
                変換元[Keys.D6] = "6";
                変換元[Keys.D7] = "7";
                変換元[Keys.D8] = "8";
                変換元[Keys.D9] = "9";
            }
        }

        public Type[] OutputTypes
        {
            get { return new Type[] { typeof (Keys), }; }
        }
        public object Default => null;

        public bool CanOutputFrom(Type type)
        {
            return false;
        }

        public bool CanConvertTo(Type managedType)
        {
            // Keys is an enum and string is sealed, so only these two exact types pass.
            if (typeof(Keys).IsAssignableFrom(managedType))
                return true;
            else if (typeof(string).IsAssignableFrom(managedType))
                return true;

            return false;
        }

        public ILanderoValue Cast(ILanderoValue value, PTypeModel ptype)
        {
            return null;
        }

        public object FromLanderoValue(ILanderoValue value, Type outputType)
        {
            return PConverter.ConvertTo(value, outputType);
        }

        public ILanderoValue ToLanderoValue(object value)
        {
            // A null value throws here; only an exact Keys type is wrapped, and anything else
            // yields null.
            var type = value.GetType();
            ILanderoValue 文へ変換;
            if(type == typeof(Keys))
                文へ変換 = new 列挙値(type, value);
            else
                文へ変換 = null;
            return 文へ変換;
        }

        public object FromString(string value, Type outputType)
        {
            Keys result;
            // The parse result is ignored: a name that fails to parse, such as the display text
            // "←", leaves result at Keys.None, which is still returned wrapped. outputType is not
            // used.
            Enum.TryParse<Keys>(value, out result);
            return new 列挙値(typeof (Keys), result);
        }

        public string ToString(object value)
        {
            if (value is Keys)
                return GetKeyString((Keys)value);
            return null;
        }

        // IPConverter / IPStringConverter in the form the engine calls them, over the methods above.
        public bool TryFromString(string value, Type outputType, out object result)
        {
            // Always reports success, since FromString always returns a value.
            result = FromString(value, outputType);
            return true;
        }

        public ILanderoValue CreatePValue(object value)
        {
            return ToLanderoValue(value);
        }

        public bool CanConvert(Type fromType, Type toType)
        {
            return CanConvertTo(toType);
        }

        public bool TryConvertTo(ILanderoValue value, Type outputType, out object result)
        {
            result = FromLanderoValue(value, outputType);
            return result != null;
        }

        public bool Cast(ILanderoValue value, PTypeModel ptype, out ILanderoValue result)
        {
            // The other Cast overload always returns null, so this one always returns false.
            result = Cast(value, ptype);
            return result != null;
        }

        public static string GetKeyString(Keys keyCode)
        {
            string keyString;
            // Keys.Left gives "←", while Keys.A, which is absent from the table, gives "A" from
            // its enum name.
            if (変換元.TryGetValue(keyCode, out keyString))
            {
                return keyString;
            }
            return keyCode.ToString();
        }

        static private Dictionary<Keys, string> 変換元 = new Dictionary<Keys, string>();
    }
}
