/*
 * Wraps a double as a script number. Arithmetic, comparison, equality and .NET conversion all go
 * through NumberArithmetic, so a double mixes with the other number kinds under one set of rules.
 * 値 is readonly, so Add and Calc return a result instead of changing this instance.
 */
using System;
using System.Globalization;
using Landero.RuntimeModel;
using Landero.TypeModel;
using App.Delegates;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 倍精度の浮動小数点数です。計算と比較は NumberArithmetic の規則によります。
	/// </summary>
	[対応型(typeof(double))]
	[種類]
	public sealed class 倍浮動小数 : 数値
	{
		/// <summary>The script type of this class, for the parser's type inference.</summary>
		public static readonly PType DeclaredType = PluginManager.GetLanderoType(typeof(倍浮動小数));

		internal readonly double 値;

		public 倍浮動小数(double value)
		{
			値 = value;
		}

		public PType LanderoType
		{
			get { return DeclaredType; }
		}

		[除外]
		public PPrimitiveType PrimitiveType
		{
			get { return PPrimitiveType.倍浮動小数; }
		}

		[除外]
		public Type ManagedType
		{
			get { return typeof(double); }
		}

		[除外]
		public object ManagedObject
		{
			get { return 値; }
		}

		public string 内容
		{
			// Invariant culture keeps the decimal point as '.' whatever the machine's locale, so
			// 1.5 always reads "1.5".
			get { return 値.ToString(CultureInfo.InvariantCulture); }
		}

		public 数値 Add(int step)
		{
			// Wraps step in an 整数 and lets NumberArithmetic decide the kind of the result.
			return Calc(OperatorTypes.Plus, new 整数(step));
		}

		public 数値 Calc(OperatorTypes oper, 数値 number)
		{
			return NumberArithmetic.Calc(this, oper, number);
		}

		public int Compare(数値 number)
		{
			return NumberArithmetic.Compare(this, number);
		}

		int IPPrimitive.Compare(IPPrimitive value)
		{
			return NumberArithmetic.Compare(this, value.ToNumber());
		}

		数値 IPPrimitive.ToNumber()
		{
			return this;
		}

		bool IPComparable.Compare(IPValueType value, OperatorTypes compareType)
		{
			return NumberArithmetic.Compare(this, value, compareType);
		}

		int IComparable.CompareTo(object obj)
		{
			return NumberArithmetic.Compare(this, ValueConverter.ToNumber(obj));
		}

		/// <summary>
		/// The cast truncates toward zero: 2.7 gives 2 and -2.7 gives -2.
		/// </summary>
		public int ToInt() { return (int)値; }

		public long ToLong() { return (long)値; }

		public float ToFloat() { return (float)値; }

		public double ToDouble() { return 値; }

		/// <summary>
		/// The decimal cast throws OverflowException for NaN, infinity, or magnitudes beyond
		/// decimal's range.
		/// </summary>
		public decimal ToDecimal() { return (decimal)値; }

		public bool ToManagedValue(Type managedType, out object result)
		{
			return NumberArithmetic.ToManagedValue(this, 値, managedType, out result);
		}

		public override string ToString()
		{
			return 内容;
		}

		/// <summary>同じ数なら同じ値です（種類が違っても。辞書の見出しや要素集合で使います）。</summary>
		public override bool Equals(object obj)
		{
			return obj is 数値 && NumberArithmetic.Compare(this, (数値)obj) == 0;
		}

		public override int GetHashCode()
		{
			// Hashing the double value keeps the hash consistent with the cross-kind Equals: 整数 2
			// and 倍浮動小数 2.0 both hash as 2.0.
			return ToDouble().GetHashCode();
		}
	}
}
