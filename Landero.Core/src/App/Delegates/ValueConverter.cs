/*
 * Converts between the script's numeric values and .NET types. TryConvertTo turns a script number
 * into a requested managed type. ToNumber wraps managed values back into script numbers.
 * ParseNumber builds a number from text, and ConvertToPrimitive re-types a number to a primitive
 * kind. IsNarrower compares primitive kinds by a fixed width rank from GetWidthRank. Every member
 * is static and no state is shared.
 */
using System;
using Landero;
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace App.Delegates
{
	class ValueConverter
	{
		// .net型からの相互変換
		// 数値についてのみ変換処理を定義しておく。これはCSharpとの相互操作が楽になるため。

		public static bool TryConvertTo(数値 aa, Type ab, out object ac)
		{
			// ILanderoValue is checked first so a script value requested as itself is handed back
			// unconverted, before any managed-type branch can unwrap it.
			if (WKTypes.ILanderoValue == ab)
			{
				ac = aa;
				return true;
			}
			else if (ab == null || ab == WKTypes.Object || ab == aa.ManagedType)
			{
				// A null target, object, or the number's own managed type all return the
				// underlying managed object without any conversion.
				ac = ((IPManagedValue)aa).ManagedObject;
				return true;
			}
			else if (ab == WKTypes.Int)
			{
				ac = aa.ToInt();
				return true;
			}
			else if (ab == WKTypes.Short)
			{
				ac = Convert.ToInt16(((IPManagedValue)aa).ManagedObject);
				return true;
			}
			else if (ab == WKTypes.Float)
			{
				ac = Convert.ToSingle(((IPManagedValue)aa).ManagedObject);
				return true;
			}
			else if (ab == WKTypes.Long)
			{
				ac = aa.ToLong();
				return true;
			}
			else if (ab == WKTypes.Double)
			{
				ac = aa.ToDouble();
				return true;
			}
			else if (ab == WKTypes.Decimal)
			{
				ac = aa.ToDecimal();
				return true;
			}
			else if (ab == WKTypes.String)
			{
				ac = ((IPStringConvertable)aa).内容;
				return true;
			}
			else if (ab == WKTypes.Byte)
			{
				// The value goes through ToInt first, and the cast then narrows that int to a
				// byte; sbyte and char below follow the same path.
				ac = (byte)aa.ToInt();
				return true;
			}
			else if (ab == typeof(sbyte))
			{
				ac = (sbyte)aa.ToInt();
				return true;
			}
			else if (ab == typeof(char))
			{
				ac = (char)aa.ToInt();
				return true;
			}
			else if (ab.IsEnum)
			{
				// Enum.ToObject yields a boxed value of the enum type even when the int matches no
				// defined member.
				ac = Enum.ToObject(ab, aa.ToInt());  // そのenumに適した値になる。
				return true;
			}

			// 不明
			ac = null;
			// For any other target type (bool, arrays, other classes) the out value is null and
			// the caller gets false.
			return false;
		}


		/// <summary>数値を文字列から生成する。</summary>
		internal static 数値 ParseNumber(string aa)
		{
			// The parsers are tried in the order int, long, double, decimal, and the first success
			// decides the type; text no parser accepts becomes 整数 0.
			if (StringNumber.TryToInt(aa, out var ab)) return new 整数(ab);
			if (StringNumber.TryToLong(aa, out var ac)) return new 長整数(ac);
			if (StringNumber.TryToDouble(aa, out var ad)) return new 倍浮動小数(ad);
			if (StringNumber.TryToDecimal(aa, out var ae)) return new 固定小数(ae);
			return new 整数(0);
		}


		internal static 数値 ConvertToPrimitive(数値 aa, PPrimitiveType ab)
		{
			switch (ab)
			{
				case PPrimitiveType.整数: return new 整数(aa.ToInt());
				case PPrimitiveType.長整数: return new 長整数(aa.ToLong());
				case PPrimitiveType.短整数: return new 短整数((short)aa.ToInt());
				case PPrimitiveType.固定小数: return new 固定小数(aa.ToDecimal());
				case PPrimitiveType.浮動小数: return new 浮動小数(aa.ToFloat());
				// Any kind not listed, including 数値 itself, falls back to 倍浮動小数.
				default: return new 倍浮動小数(aa.ToDouble());
			}
		}


		// ----

		internal static 数値 ToNumber(object aa) // Netの数値を数値に。nullの場合は0
		{
			// Null is replaced by a boxed double 0, so it comes back as 倍浮動小数 0.
			if (aa == null) aa = 0d;
			if (aa is 数値) return (数値)aa;
			if (aa is int) return new 整数((int)aa);
			if (aa is long) return new 長整数((long)aa);
			if (aa is float) return new 浮動小数((float)aa);
			if (aa is short) return new 短整数((short)aa);
			if (aa is decimal) return new 固定小数((decimal)aa);
			if (aa is double) return new 倍浮動小数((double)aa);
			return new 倍浮動小数((double)PConverter.CastTo(aa, WKTypes.Double));
		}
		internal static 数値 ToNumber(object aa, Type ab)
		{
			// These are unboxing casts, so aa's runtime type must match ab exactly: a boxed int
			// passed with ab Long throws InvalidCastException.
			if (ab == WKTypes.Int) return new 整数((int)aa);
			if (ab == WKTypes.Long) return new 長整数((long)aa);
			if (ab == WKTypes.Short) return new 短整数((short)aa);
			if (ab == WKTypes.Float) return new 浮動小数((float)aa);
			if (ab == WKTypes.Double) return new 倍浮動小数((double)aa);
			if (ab == WKTypes.Decimal) return new 固定小数((decimal)aa);
			if (aa is 数値) return (数値)aa;
			return new 倍浮動小数((double)PConverter.CastTo(aa, WKTypes.Double));
		}


		// -------

		/// <summary>範囲で言えば左のほうが小さいならtrue。</summary>
		public static bool IsNarrower(PPrimitiveType aa, PPrimitiveType ab)
		{
			int ad = GetWidthRank(aa);
			int ac = GetWidthRank(ab);
			// The comparison is strict, so equal ranks such as 長整数 and 浮動小数 (both 4) give false in
			// either order.
			return ad < ac;
		}
		static int GetWidthRank(PPrimitiveType aa)
		{
			switch (aa)
			{
				case PPrimitiveType.単一文字:
				case PPrimitiveType.列挙値: return 2;
				case PPrimitiveType.整数: return 3;
				case PPrimitiveType.長整数:case PPrimitiveType.浮動小数: return 4;
				case PPrimitiveType.倍浮動小数:case PPrimitiveType.数値: return 5;
				case PPrimitiveType.固定小数: return 6;
				case PPrimitiveType.真偽値: case PPrimitiveType.短整数: return 1;
			}
			// Unlisted kinds rank 0, narrower than every listed kind, including 短整数 and 真偽値 at 1.
			return 0;
		}

	}
}
