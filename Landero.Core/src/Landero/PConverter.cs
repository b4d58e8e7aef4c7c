using System;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero
{
	/// <summary>
	/// スクリプトの値と .NET の値を相互に変換します。型ごとの変換は、プラグインの [変換器] が登録した変換器に任せます。
	/// </summary>
	public static class PConverter
	{
		/// <summary>
		/// .NET の値からスクリプトの値を作ります。スクリプトの値ならそのまま、変換器があれば変換器で、プラグインのクラスなら包んで返します。
		/// </summary>
		public static ILanderoValue CreateValue(object value)
		{
			if (value == null) return null;
			var pvalue = value as ILanderoValue;
			if (pvalue != null) return pvalue;
			// An unsigned number a plug-in gives (バイナリファイル's 符号なし整数として読み取る) is a script number, as no script class stands for it.
			if (value is byte || value is ushort) return new CoreLibrary.整数(Convert.ToInt32(value));
			if (value is uint) return new CoreLibrary.長整数((uint)value);
			if (value is ulong) return (ulong)value <= long.MaxValue ? (ILanderoValue)new CoreLibrary.長整数((long)(ulong)value) : new CoreLibrary.倍浮動小数((ulong)value);
			IPConverter converter;
			if (TypeModel.PluginManager.TryGetConverter(value.GetType(), out converter))
			{
				var created = converter.CreatePValue(value);
				if (created != null) return created;
			}
			// A .NET object that is no script class is held as it is (a DataGridViewColumn of a column collection); its type is the
			// plug-in type of its nearest .NET base, if any ([対応型], e.g. 列部品).
			var plugin = value as ILanderoClass;
			return plugin != null ? PObjectPlugin.CreateFrom(plugin) : new PObjectManaged(value);
		}

		/// <summary>
		/// A .NET number, truth, character or date a plug-in gives as an object (バイナリファイル's 真偽値として読み取ったもの, a データ行's cell) is
		/// the script value the interpreter makes of it (CreateValue: ○, not True; a 日時形式, which 「返却日へ14日足す」 takes); any other
		/// object is kept as it is.
		/// </summary>
		public static object CreatePrimitiveValue(object value)
		{
			return value != null && (value.GetType().IsPrimitive || value is DateTime) ? CreateValue(value) : value;
		}

		/// <summary>.NET の値からスクリプトの値を作ります。</summary>
		public static ILanderoValue ToLanderoValue(object value)
		{
			return CreateValue(value);
		}

		/// <summary>.NET の値からスクリプトの値を作ります。</summary>
		public static ILanderoValue ToPValue(object value)
		{
			return CreateValue(value);
		}

		/// <summary>
		/// 値を指定した .NET の型に変換します。変換できなければ null（値型なら既定値）です。
		/// </summary>
		public static object ConvertTo(object value, Type outputType)
		{
			if (value == null)
			{
				return outputType.IsValueType ? Activator.CreateInstance(outputType) : null;
			}
			if (outputType.IsInstanceOfType(value))
			{
				// A plug-in or .NET object asked for as object gives the .NET object it wraps (a データ表 for DataGridView.DataSource),
				// a text or a number its .NET value (a string for a session value, a double for 整える's format).
				var plugin = value is PObjectPlugin || value is PObjectManaged ? (IPObject)value : null;
				object managed;
				if (outputType == typeof(object) && (value is CoreLibrary.文字列 || value is CoreLibrary.数値)
					&& ((IPConvertable)value).ToManagedValue(null, out managed))
				{
					return managed;
				}
				return outputType == typeof(object) && plugin != null ? plugin.ManagedObject : value;
			}
			// A .NET text (a データ行's text cell: PostgreSQL's boolean 「1」) goes to a truth or a number as the script's text does, not by .NET's Parse.
			if (value is string && (outputType.IsPrimitive || outputType == typeof(decimal)))
			{
				value = new CoreLibrary.文字列((string)value);
			}
			// A .NET single (x_full.exe's 3.6 given to a procedure's parameter) is the number it shows, as its 浮動小数 is (8.6 after 5 is added, not 8.59999990463257).
			if (value is float) value = CreateValue(value);
			object result;
			var convertable = value as IPConvertable;
			if (convertable != null && convertable.ToManagedValue(outputType, out result))
			{
				return result;
			}
			// A plug-in class that is text by its 内容 (ファイル情報, フォルダ情報) is that text for a text parameter too.
			if (outputType == typeof(string) && (value as PObjectPlugin)?.ManagedObject is IPStringConvertable)
			{
				return ToString(value);
			}
			// A .NET text too (the compiled code's 「赤」 for a Color).
			string text = value is CoreLibrary.文字列 ? ((CoreLibrary.文字列)value).内容 : value as string;
			if (text != null && TryConvertText(text, outputType, out result))
			{
				return result;
			}
			// A text asked for as a script number (「Xを増やす」 with X a text: 数学関数's ref 数値) is the number it holds.
			if (text != null && outputType == typeof(CoreLibrary.数値) && StringNumber.TryToDouble(text, out double number))
			{
				return CreateValue(number);
			}
			// A text asked for as another number type (float, short, decimal ...) is read as a double first.
			if (value is CoreLibrary.文字列 && (outputType.IsPrimitive || outputType == typeof(decimal)) && convertable.ToManagedValue(typeof(double), out result))
			{
				return System.Convert.ChangeType(result, outputType);
			}
			IPConverter converter;
			// A .NET number (script_full.exe's value of a procedure's parameter) goes to an array as the script number it is.
			var pvalue = value as ILanderoValue ?? (outputType.IsArray && value is IConvertible ? CreateValue(value) as CoreLibrary.数値 : null);
			if (pvalue != null && TypeModel.PluginManager.TryGetConverter(outputType, out converter))
			{
				if (converter.TryConvertTo(pvalue, outputType, out result))
				{
					return result;
				}
			}
			if (outputType.IsEnum && value is string)
			{
				return Enum.ToObject(outputType, EnumFromString(GetEnumType(outputType), (string)value));
			}
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(outputType))
			{
				return System.Convert.ChangeType(value, outputType);
			}
			// A .NET text for a type whose converter reads texts (the compiled code's 「MS UI Gothic,20」 for a Font) is read as a script text is.
			if (text != null && TypeModel.PluginManager.TryGetConverter(outputType, out converter) && converter is IPStringConverter
				&& ((IPStringConverter)converter).TryFromString(text, outputType, out result))
			{
				return result;
			}
			return null;
		}

		/// <summary>
		/// A text for a .NET type a plug-in class stands for ([対応型] of the type or of its nearest base): that class made from the
		/// text (its (string) constructor, else a new one given the text as 内容) gives the value (「赤」 -> Color, a file name -> Bitmap).
		/// </summary>
		static bool TryConvertText(string text, Type outputType, out object result)
		{
			result = null;
			PType ptype = null;
			for (Type type = outputType; type != null && type != typeof(object) && ptype == null; type = type.BaseType)
			{
				PluginManager.Namespaces.TryGetDirectType(type, out ptype);
			}
			Type classType = ptype is PTypePlugin ? ptype.ManagedType : null;
			if (classType == null || classType == typeof(CoreLibrary.文字列) || !typeof(IPConvertable).IsAssignableFrom(classType))
			{
				return false;
			}
			object made;
			var constructor = classType.GetConstructor(new[] { typeof(string) });
			var content = classType.GetProperty("内容", typeof(string));
			if (constructor != null)
			{
				made = constructor.Invoke(new object[] { text });
			}
			else if (content != null && content.CanWrite && (classType.IsValueType || classType.GetConstructor(Type.EmptyTypes) != null))
			{
				made = Activator.CreateInstance(classType);
				content.SetValue(made, text, null);
			}
			else
			{
				return false;
			}
			return ((IPConvertable)made).ToManagedValue(outputType, out result) && outputType.IsInstanceOfType(result);
		}

		/// <summary>値を指定した .NET の型に変換します。</summary>
		public static T ConvertTo<T>(object value)
		{
			return (T)ConvertTo(value, typeof(T));
		}

		/// <summary>
		/// 値を指定した型として取り出します。スクリプトの値の型を求められたら、先にスクリプトの値にしてから変換します。
		/// </summary>
		public static object CastTo(object value, Type outputType)
		{
			if (value != null && !outputType.IsInstanceOfType(value) && typeof(ILanderoValue).IsAssignableFrom(outputType))
			{
				var pvalue = CreateValue(value);
				if (outputType.IsInstanceOfType(pvalue)) return pvalue;
				var managed = pvalue as IPManagedValue;
				if (managed != null && outputType.IsInstanceOfType(managed.ManagedObject)) return managed.ManagedObject;
				// A number of another kind (a real number asked for as an 整数) is made again from the .NET value the asked kind stands for ([対応型]).
				var corresponding = pvalue is CoreLibrary.数値 ? PTypePlugin.GetAttribute<対応型Attribute>(outputType) : null;
				var made = corresponding == null ? null : CreateValue(ConvertTo(pvalue, corresponding.ManagedType));
				if (outputType.IsInstanceOfType(made)) return made;
			}
			var wrapper = value as IPManagedValue;
			if (wrapper != null && outputType.IsInstanceOfType(wrapper.ManagedObject))
			{
				return wrapper.ManagedObject;
			}
			return ConvertTo(value, outputType);
		}

		/// <summary>値を指定した型として取り出します。</summary>
		public static T CastTo<T>(object value)
		{
			return (T)CastTo(value, typeof(T));
		}

		/// <summary>値を .NET の型に変換します。</summary>
		public static object ToManagedValue(object value, Type managedType)
		{
			return ConvertTo(value, managedType);
		}

		/// <summary>指定した型から型へ変換できるかどうかを判定します。</summary>
		public static bool CanConvert(Type fromType, Type toType)
		{
			IPConverter converter;
			return CanConvert(fromType, toType, out converter);
		}

		/// <summary>指定した型から型へ変換できるかどうかを判定し、使う変換器を返します。</summary>
		public static bool CanConvert(Type fromType, Type toType, out IPConverter converter)
		{
			if (fromType == null || toType == null)
			{
				converter = null;
				return false;
			}
			if (TypeModel.PluginManager.TryGetConverter(toType, out converter) && converter.CanConvert(fromType, toType))
			{
				return true;
			}
			// A constructor converter found by the value's own type only makes its type; converting the value to another type asks the value itself.
			if (TypeModel.PluginManager.TryGetConverter(fromType, out converter) && !(converter is global::Rules.ConstructorConverter) && converter.CanConvert(fromType, toType))
			{
				return true;
			}
			converter = null;
			return toType.IsAssignableFrom(fromType);
		}

		/// <summary>
		/// 種類を指定してスクリプトの値を変換します。変換できなければ false で、値はそのままです。
		/// </summary>
		public static bool TryCast(PType ptype, ref ILanderoValue value)
		{
			if (ptype == null || value == null || ptype.IsAssignable(value.LanderoType)) return true;
			// A plug-in's T[] or List<T> reaches scripts as a 配列 (CreateValue), so a variable typed T[] holds that 配列.
			if (ptype.ManagedType != null && (ptype.ManagedType.IsArray || typeof(System.Collections.Generic.IReadOnlyList<object>).IsAssignableFrom(ptype.ManagedType)) && value is CoreLibrary.配列形) return true;
			IPConverter converter;
			ILanderoValue result;
			if (ptype.ManagedType != null && TypeModel.PluginManager.TryGetConverter(ptype.ManagedType, out converter))
			{
				if (converter.Cast(value, ptype, out result))
				{
					value = result;
					return true;
				}
			}
			return false;
		}

		/// <summary>二つの値をどちらも文字列の値にそろえます（同じ種類の値を文字で比べるときに使います）。</summary>
		internal static void AlignToString(ref IPPrimitiveClass left, ref IPPrimitiveClass right)
		{
			left = new CoreLibrary.文字列(ToString(left));
			right = new CoreLibrary.文字列(ToString(right));
		}

		/// <summary>列挙型の値を名前から作ります。関連付けた列挙型 (GetEnumType) の名前でも作れます。名前がなければ例外です。</summary>
		public static object EnumFromString(Type enumType, string name)
		{
			Type named = GetEnumType(enumType);
			if (named != enumType && named.IsEnum && Enum.IsDefined(named, name.Trim()))
			{
				return Enum.ToObject(enumType, Enum.Parse(named, name.Trim()));
			}
			return Enum.Parse(enumType, name.Trim());
		}

		/// <summary>
		/// スクリプトで列挙値として扱う列挙型を取得します。PluginManager.EnumTable の関連付け、なければその型自身です（[列挙体] の付いた型はそれ自身がスクリプトの列挙型です）。
		/// </summary>
		internal static Type GetEnumType(Type type)
		{
			Type enumType;
			if (PluginManager.EnumTable.TryGetValue(type, out enumType))
			{
				return enumType;
			}
			return type;
		}

		/// <summary>列挙型の値を名前から作ります。</summary>
		public static object ToObject(Type enumType, string name)
		{
			return EnumFromString(enumType, name);
		}

		/// <summary>値の文字列表現を取得します。</summary>
		public static string ToString(object value)
		{
			if (value == null) return string.Empty;
			// A plug-in class that is text by its 内容 (ファイル情報, フォルダ情報) is so inside its script value too.
			var str = value as IPStringConvertable ?? (value as PObjectPlugin)?.ManagedObject as IPStringConvertable;
			if (str != null) return str.内容;
			return value.ToString();
		}

		/// <summary>値を比べます。比べられなければ、等しいかどうかだけを参照で判定します。</summary>
		public static bool Compare(ILanderoValue left, ILanderoValue right, OperatorTypes compareType)
		{
			var comparable = left as IPComparable;
			var valueType = right as IPValueType;
			if (comparable != null && valueType != null)
			{
				return comparable.Compare(valueType, compareType);
			}
			switch (compareType)
			{
				case OperatorTypes.Equal:
					// Two wrappers of one .NET object are the same object (a compiled 種類's object is wrapped anew each time it is compared).
					return ReferenceEquals(left, right) || left != null && left.Equals(right) || left is IPObject && ((IPObject)left).EqualReference(right as IPObject);
				case OperatorTypes.NotEqual:
					return !Compare(left, right, OperatorTypes.Equal);
				default:
					return false;
			}
		}

		/// <summary>
		/// 値が等しいかどうかを比べます。PERFECTLY は種類も同じであること、LostInformation は種類を問わず値が等しいことです。
		/// </summary>
		public static bool Compare(ILanderoValue left, ILanderoValue right, CompareTypes compareType)
		{
			if (left == null || right == null)
			{
				return left == null && right == null;
			}
			if (compareType == CompareTypes.PERFECTLY && !ReferenceEquals(left.LanderoType, right.LanderoType))
			{
				return false;
			}
			return Compare(left, right, OperatorTypes.Equal);
		}

		/// <summary>真偽値を否定します。真偽値でなければ値のままです。</summary>
		public static ILanderoValue Negate(ILanderoValue value)
		{
			object b;
			if (value != null && value.ToManagedValue(typeof(bool), out b) && b is bool)
			{
				return CreateValue(!(bool)b);
			}
			return value;
		}
	}
}
