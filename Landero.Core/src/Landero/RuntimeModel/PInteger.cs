/*
 * Wraps a plain int as a runtime integer value that reports the shared integer type, compares
 * itself with other numbers, and converts to managed types on request. Being a struct, it is
 * copied on assignment and can't be null.
 */
using System;

using Landero.Host;
using Landero.Model.Token;
using Landero.Toolkit;
using model = Landero.Model;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// プリミティブで使われる整数型の構造体です。
	/// </summary>
	/// <remarks>この構造体はIPPrimitiveClassおよびILanderoValueです。nullを値に使うことができません。</remarks>
	public struct PInteger : IPPrimitiveClass, IPComparable, ILanderoValue
	{
		/// <summary>
		/// Looked up once for all instances, so every PInteger reports the same integer type.
		/// </summary>
		private static Landero.TypeModel.PType p_host = Landero.TypeModel.PluginManager.GetPType(WKTypes.整数);

		private int value;

		public PInteger(int baseValue)
		{
			this.value = baseValue;
		}

		/// <summary>
		/// 整数値を文字列で取得します。
		/// </summary>
		public string 内容
		{
			get
			{
				return this.value.ToString();
			}
		}

		/// <summary>
		/// この主体に含まれる実データを、マネージドな値に変換して取得します。
		/// </summary>
		/// <param name="managedType">実データの取得、および生成を行う、.NET Frameworkで解釈される型を設定します。</param>
		/// <returns>
		/// 内部の値を<see cref="Int32"/>で取得します。
		/// <paramref name="managedType"/>によっては、<see cref="PObject" />型などとして値を取得することもあります。
		/// </returns>
		public object ToManagedValue(Type managedType)
		{
			// A null or Int request gives the boxed int, and a PObject request wraps it in a
			// PIntegerObject. Other types go through Convert.ChangeType, so asking for double
			// turns 5 into 5.0.
			if (managedType == null || managedType == WKTypes.Int)
				return this.value;
			else if (managedType == WKTypes.PObject)
				return new PIntegerObject(this.value);
			else return Convert.ChangeType(this.value, managedType);
		}

		public PPrimitiveType PrimitiveType
		{
			get { return PPrimitiveType.Integer; }
		}

		public bool Compare(IPPrimitiveClass value, CompareTypes compareType)
		{
			// The other operand is read as an integer before comparing; an unknown compare type
			// gives false.
			int i = (value as PNumberObject).ToInteger();
			switch (compareType)
			{
				case CompareTypes.Equal:
					return (this.value == i);
				case CompareTypes.NotEqual:
					return (this.value != i);
				case CompareTypes.LargerThan:
					return (this.value > i);
				case CompareTypes.LargerEqual:
					return (this.value >= i);
				case CompareTypes.SmallerThan:
					return (this.value < i);
				case CompareTypes.SmallEqual:
					return (this.value <= i);
				default:
					return false;
			}
		}

		#region ILanderoValue メンバ

		public Landero.TypeModel.PType LanderoType
		{
			get { return PInteger.p_host; }
		}
		#endregion
	}
}
