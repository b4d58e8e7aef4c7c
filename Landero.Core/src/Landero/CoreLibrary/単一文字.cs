/*
 * Wraps a char as a script value that compares as one-character text and converts to char, to
 * string or to itself for .NET calls.
 */
using System;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 一つの文字です。文字列としてはその一文字で、同じ文字どうしが等しくなります。
	/// </summary>
	[対応型(typeof(char))]
	[種類]
	public sealed class 単一文字 : ILanderoValue, IPPrimitiveClass
	{
		private static readonly PType DeclaredType = PluginManager.GetLanderoType(typeof(単一文字));

		internal readonly char 値;

		public 単一文字(char value)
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
			get { return PPrimitiveType.単一文字; }
		}

		public string 内容
		{
			get { return 値.ToString(); }
		}

		bool IPComparable.Compare(IPValueType value, OperatorTypes compareType)
		{
			var other = value as IPStringConvertable;
			// Equality is by text, so any string-convertible value whose 内容 is this one character
			// matches. A value that is not string-convertible is never equal.
			bool equal = other != null && other.内容 == 内容;
			switch (compareType)
			{
				case OperatorTypes.Equal: return equal;
				case OperatorTypes.NotEqual: return !equal;
				// Ordering comparisons such as less-than always give false.
				default: return false;
			}
		}

		public bool ToManagedValue(Type managedType, out object result)
		{
			if (managedType == null || managedType == typeof(char))
			{
				result = 値;
				return true;
			}
			if (managedType == WKTypes.String)
			{
				result = 内容;
				return true;
			}
			// A request for an interface or base type that this class satisfies receives the
			// wrapper itself.
			if (managedType.IsInstanceOfType(this))
			{
				result = this;
				return true;
			}
			result = null;
			return false;
		}

		public override string ToString()
		{
			return 内容;
		}
	}
}
