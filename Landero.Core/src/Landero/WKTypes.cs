/*
 * Holds Type objects in static readonly fields for the CLR primitives, a few array types, the
 * Landero value and class interfaces and the CoreLibrary types. Callers can compare against these
 * shared instances instead of writing typeof each time. Each field is initialized once, when the
 * class is first used.
 */
using Landero.CoreLibrary;
using Landero.RuntimeModel;
using System;

namespace Landero
{
	public static class WKTypes
	{
        	public static readonly Type IPObject = typeof(IPObject);
        	public static readonly Type ILanderoValue = typeof(ILanderoValue);
        	public static readonly Type ILanderoClass = typeof(ILanderoClass);
		/// <summary>
		/// The field named Type holds typeof(System.Type) itself.
		/// </summary>
		public static readonly Type Type = typeof(Type);
		public static readonly Type Int = typeof(int);
		public static readonly Type Byte = typeof(byte);
		public static readonly Type Short = typeof(short);
		public static readonly Type String = typeof(string);
		public static readonly Type Char = typeof(char);
		public static readonly Type Float = typeof(float);
		public static readonly Type Long = typeof(long);
		public static readonly Type Double = typeof(double);
		public static readonly Type Decimal = typeof(decimal);
		public static readonly Type Boolean = typeof(bool);
		public static readonly Type Object = typeof(object);
		/// <summary>
		/// These match only the exact array type: string[] is not equal to object[] as a Type, even
		/// though array covariance lets a string[] be assigned to an object[] variable.
		/// </summary>
		public static readonly Type ArrayObject = typeof(object[]);
		public static readonly Type ArrayString = typeof(string[]);
		public static readonly Type ArrayInt = typeof(int[]);
		public static readonly Type ArrayFloat = typeof(float[]);
		/// <summary>
		/// The non-generic System.EventHandler delegate type.
		/// </summary>
		public static readonly Type EventHandler = typeof(EventHandler);



		/// <summary>
		/// Each of these fields holds the CoreLibrary type with the same name.
		/// </summary>
		public static readonly Type 数値 = typeof(CoreLibrary.数値);
		public static readonly Type 文字列 = typeof(CoreLibrary.文字列);
		public static readonly Type 単一文字 = typeof(CoreLibrary.単一文字);
		public static readonly Type 配列形 = typeof(CoreLibrary.配列形);
		/// <summary>
		/// The fields ending in T hold open generic definitions from typeof(X&lt;&gt;); a
		/// constructed type such as 配列形&lt;int&gt; is not equal to them and must be compared
		/// through GetGenericTypeDefinition, or built from them with MakeGenericType.
		/// </summary>
		public static readonly Type 配列形T = typeof(CoreLibrary.配列形<>);
		public static readonly Type 配列 = typeof(CoreLibrary.配列);
		public static readonly Type 配列T = typeof(CoreLibrary.配列<>);
		public static readonly Type 固定長配列 = typeof(CoreLibrary.固定長配列);
		public static readonly Type 固定長配列T = typeof(CoreLibrary.固定長配列<>);
		public static readonly Type 多次元配列 = typeof(CoreLibrary.多次元配列);
		public static readonly Type 多次元配列T = typeof(CoreLibrary.多次元配列<>);
		public static readonly Type 辞書 = typeof(CoreLibrary.辞書);
		public static readonly Type 文構造定義 = typeof(CoreLibrary.文構造定義);

		/// <summary>
		/// typeof(void) is the Type that reflection reports as the ReturnType of methods that
		/// return nothing.
		/// </summary>
		public static readonly Type Void = typeof(void);

	}
}
