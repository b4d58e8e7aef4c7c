/*
 * Wraps a bool as the script language's boolean value type, with shared True and False instances.
 * GetInstance maps text to a value: only ○, オン, 真, 1 and full-width １ mean true, and any other
 * string means false. 内容 shows ○ or ×. ToManagedValue hands out the struct itself, the bool, the
 * ○/× text, or 1/0 converted to another type, and Compare handles equality and the logical And/Or
 * operators.
 */
using System;
using Landero.TypeModel;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	[対応型(typeof(bool)), 種類(よみ = "しんぎち", DocUrl = "/primitive/boolean.htm")]
	public struct 真偽値 : ILanderoValue, IPPrimitiveClass, ILanderoClass, IPComparable, IPStringConvertable, IPConvertable
	{
		internal static PType 真偽値型 = PluginManager.GetLanderoType(typeof(真偽値));

		/// <summary>The script type of this class, for the parser's type inference.</summary>
		public static PType DeclaredType => 真偽値型;

		public static readonly 真偽値 True = new 真偽値(value: true);

		public static readonly 真偽値 False = new 真偽値(value: false);

		internal bool 値;

		[設定項目("内容")]
		public string 内容
		{
			get
			{
				if (!値)
				{
					return "×";
				}
				return "○";
			}
		}

		[除外]
		public PPrimitiveType PrimitiveType
		{
			get
			{
				return PPrimitiveType.Boolean;
			}
		}

		public PType LanderoType => 真偽値型;

		public 真偽値(bool value)
		{
			値 = value;
		}

		public static 真偽値 GetInstance(string value)
		{
			switch (value)
			{
			case "○":
			case "オン":
			case "真":
			case "1":
			case "１":
				return True;
			default:
				return False;
			}
		}

		/// <summary>
		/// Returns one of the two shared instances rather than building a new struct.
		/// </summary>
		public static 真偽値 Create(bool value)
		{
			if (!value)
			{
				return False;
			}
			return True;
		}

		public bool ToManagedValue(Type managedType, out object result)
		{
			if (typeof(ILanderoValue) == managedType)
			{
				result = this;
				return true;
			}
			if (managedType == typeof(bool) || managedType == typeof(object) || managedType == null)
			{
				result = 値;
				return true;
			}
			if (managedType == typeof(string))
			{
				result = 内容;
				return true;
			}
			// Any other target receives 1 or 0 through Convert.ChangeType; for example, true
			// requested as a double gives 1.0.
			result = (値 ? 1 : 0);
			result = Convert.ChangeType(result, managedType);
			return true;
		}

		[除外]
		bool IPComparable.Compare(IPValueType value, OperatorTypes compareType)
		{
			bool flag = 値;
			bool flag2 = ((真偽値)value).値;
			bool result;
			switch (compareType)
			{
			case OperatorTypes.Equal:
				result = flag == flag2;
				break;
			case OperatorTypes.NotEqual:
				result = flag != flag2;
				break;
			case OperatorTypes.And:
				result = flag && flag2;
				break;
			case OperatorTypes.Or:
				result = flag || flag2;
				break;
			// Operators other than the four above yield false instead of raising an error.
			default:
				result = false;
				break;
			}
			return result;
		}

		public override string ToString()
		{
			return 内容 + "(" + GetType().Name + ")";
		}
	}
}
