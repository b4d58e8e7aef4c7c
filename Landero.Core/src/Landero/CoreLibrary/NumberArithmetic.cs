using System;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// The arithmetic of the number classes (整数, 長整数, 短整数, 浮動小数, 倍浮動小数, 固定小数), with the
	/// result kinds the parser infers for each operator (Model/BinaryExpression): a 固定小数 operand
	/// makes the result 固定小数; division gives 倍浮動小数; a floating operand gives 倍浮動小数
	/// (浮動小数 when both are); otherwise 長整数 when either is, else 整数 (短整数 when both are).
	/// The remainder and the bit operators (And, Or) keep integers: 長整数 for a floating, fixed or long
	/// operand; a shift keeps the left operand's kind.
	/// </summary>
	internal static class NumberArithmetic
	{
		internal static 数値 Calc(数値 left, OperatorTypes oper, 数値 right)
		{
			switch (oper)
			{
				case OperatorTypes.LeftShift:
					return Shift(left, right.ToInt(), true);
				case OperatorTypes.RightShift:
					return Shift(left, right.ToInt(), false);
				case OperatorTypes.Remainder:
				case OperatorTypes.And:
				case OperatorTypes.Or:
					if (IsLong(left) || IsLong(right) || !IsIntegral(left) || !IsIntegral(right))
					{
						long a = left.ToLong(), b = right.ToLong();
						return new 長整数(oper == OperatorTypes.Remainder ? a % b : oper == OperatorTypes.And ? a & b : a | b);
					}
					else
					{
						int a = left.ToInt(), b = right.ToInt();
						return new 整数(oper == OperatorTypes.Remainder ? a % b : oper == OperatorTypes.And ? a & b : a | b);
					}
			}
			if (left is 固定小数 || right is 固定小数)
			{
				// Through the double, as the interpreter computes it (Engine.Calculator): a database's 120.50×2 is 241, not 241.00.
				return new 固定小数((decimal)(oper == OperatorTypes.Divide ? left.ToDouble() / right.ToDouble() : Double(left.ToDouble(), oper, right.ToDouble())));
			}
			if (oper == OperatorTypes.Divide)
			{
				return new 倍浮動小数(left.ToDouble() / right.ToDouble());
			}
			if (left is 浮動小数 && right is 浮動小数)
			{
				return new 浮動小数((float)Double(left.ToDouble(), oper, right.ToDouble()));
			}
			if (!IsIntegral(left) || !IsIntegral(right))
			{
				return new 倍浮動小数(Double(left.ToDouble(), oper, right.ToDouble()));
			}
			if (IsLong(left) || IsLong(right))
			{
				return new 長整数(Long(left.ToLong(), oper, right.ToLong()));
			}
			if (left is 短整数 && right is 短整数)
			{
				return new 短整数((short)Long(left.ToLong(), oper, right.ToLong()));
			}
			// Past 整数 a whole result widens to 長整数, as the interpreter's does (Engine.Calculator MakeNumber).
			long whole = Long(left.ToLong(), oper, right.ToLong());
			return whole >= int.MinValue && whole <= int.MaxValue ? (数値)new 整数((int)whole) : new 長整数(whole);
		}

		/// <summary>Orders two numbers: exactly as decimals when either is 固定小数, as doubles otherwise.</summary>
		internal static int Compare(数値 left, 数値 right)
		{
			if (left is 固定小数 || right is 固定小数)
			{
				return left.ToDecimal().CompareTo(right.ToDecimal());
			}
			if (IsIntegral(left) && IsIntegral(right))
			{
				return left.ToLong().CompareTo(right.ToLong());
			}
			return left.ToDouble().CompareTo(right.ToDouble());
		}

		/// <summary>The outcome of a comparison operator on two numbers; other operators give false.</summary>
		internal static bool Compare(数値 left, IPValueType value, OperatorTypes oper)
		{
			// A text compares by 文字列's rule, whichever side it is on (as text; ordering is its error).
			if (value is 文字列)
			{
				return ((IPComparable)value).Compare(left, oper);
			}
			数値 right = value as 数値;
			if (right == null && value is IPPrimitive)
			{
				right = ((IPPrimitive)value).ToNumber();
			}
			if (right == null)
			{
				return oper == OperatorTypes.NotEqual;
			}
			int order = Compare(left, right);
			switch (oper)
			{
				case OperatorTypes.Equal: return order == 0;
				case OperatorTypes.NotEqual: return order != 0;
				case OperatorTypes.LargerThan: return order > 0;
				case OperatorTypes.LargerEqual: return order >= 0;
				case OperatorTypes.SmallerThan: return order < 0;
				case OperatorTypes.SmallEqual: return order <= 0;
				default: return false;
			}
		}

		/// <summary>The number as the managed type asked for (the value's own type when none is).</summary>
		internal static bool ToManagedValue(数値 number, object value, Type managedType, out object result)
		{
			if (managedType == null || managedType.IsInstanceOfType(value))
			{
				result = value;
				return true;
			}
			if (managedType.IsInstanceOfType(number))
			{
				result = number;
				return true;
			}
			if (managedType == WKTypes.String)
			{
				result = number.内容;
				return true;
			}
			if (managedType.IsEnum)
			{
				result = Enum.ToObject(managedType, number.ToLong());
				return true;
			}
			if (typeof(IConvertible).IsAssignableFrom(managedType))
			{
				result = System.Convert.ChangeType(value, managedType, System.Globalization.CultureInfo.InvariantCulture);
				return true;
			}
			result = null;
			return false;
		}

		private static bool IsIntegral(数値 number)
		{
			return number is 整数 || number is 長整数 || number is 短整数;
		}

		private static bool IsLong(数値 number)
		{
			return number is 長整数;
		}

		private static 数値 Shift(数値 left, int count, bool toLeft)
		{
			if (left is 長整数)
			{
				long value = left.ToLong();
				return new 長整数(toLeft ? value << count : value >> count);
			}
			if (left is 短整数)
			{
				short value = (short)left.ToInt();
				return new 短整数((short)(toLeft ? value << count : value >> count));
			}
			int number = left.ToInt();
			return new 整数(toLeft ? number << count : number >> count);
		}

		private static long Long(long a, OperatorTypes oper, long b)
		{
			switch (oper)
			{
				case OperatorTypes.Plus: return a + b;
				case OperatorTypes.Minus: return a - b;
				case OperatorTypes.Multiply: return a * b;
				default: throw new InvalidOperationException(oper.ToString());
			}
		}

		private static double Double(double a, OperatorTypes oper, double b)
		{
			switch (oper)
			{
				case OperatorTypes.Plus: return a + b;
				case OperatorTypes.Minus: return a - b;
				case OperatorTypes.Multiply: return a * b;
				default: throw new InvalidOperationException(oper.ToString());
			}
		}
	}
}
