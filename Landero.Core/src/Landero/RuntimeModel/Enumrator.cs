/*
 * Wraps an enum value with its enum type so the script runtime can show it as text, set it by
 * name, compare it and turn it back into a managed value. The text from 内容 drives both equality
 * checks and string conversion.
 */
using System;
using Landero.TypeModel;
using Landero.RuntimeModel;
namespace Landero.CoreLibrary
{

	/// <summary>
	/// 列挙体の値を示すプロデルのオブジェクト
	/// </summary>
	[種類]
	[変換器(typeof(EnumPConverter))]
	public struct 列挙値 : ILanderoValue, IPPrimitiveClass, ILanderoClass, IPComparable, IPStringConvertable, IPConvertable
	{
		private object __value;
		private Type __type;

		/// <summary>
		/// Looked up once for the struct type and shared by every instance.
		/// </summary>
		private static Landero.TypeModel.PType __landeroType = Landero.TypeModel.PluginManager.GetLanderoType( typeof( 列挙値 ) );

		public 列挙値( Type type, object value )
		{
			// Enum.ToObject accepts an enum or an integral value, so a raw number becomes a member
			// of type.
			this.__value = Enum.ToObject( type, value );
			this.__type = type;
		}

		/// <summary>
		/// 値を表す文字を取得・設定します
		/// </summary>
		[設定項目("内容")]
		public string 内容
		{
			get
			{
				return PConverter.ToString( this.__value );
			}
			set
			{
				this.__value = PConverter.EnumFromString( __type, value );
			}
		}

		/// <summary>
		/// 値を表す数値を返します。
		/// </summary>
		/// <param name="managedType"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool ToManagedValue( Type managedType, out object result )
		{
			if ( managedType == null )
			{
				result = 0;
			}
			else if ( managedType == WKTypes.String )
			{
				result = 内容;
			}
			else if ( managedType == WKTypes.Int )
			{
				// The cast unboxes the stored enum, which succeeds only when its underlying type
				// is int.
				result = ( int )this.__value;
			}
			else if ( typeof( System.Enum ).IsAssignableFrom( managedType ) )
			{
				// Converts by underlying number, so another enum type gets its member with the
				// same value.
				result = Enum.ToObject( managedType, this.__value );
			}
			else
			{
				result = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// 比較するのに用いられる機能です
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		[除外]
		bool IPComparable.Compare(IPValueType a, OperatorTypes b)
		{
			// Values match when their text matches. Any operator other than Equal is answered as
			// not-equal.
			if ( b == OperatorTypes.Equal )
			{
				return a.内容 == 内容;
			}
			else
			{
				return a.内容 != 内容;
			}
		}

		/// <summary>
		/// プリミティブクラスはこの種類
		/// </summary>
		[除外]
		public PPrimitiveType PrimitiveType
		{
			get
			{
				return PPrimitiveType.Enumrator;
			}
		}

		public Landero.TypeModel.PType LanderoType
		{
			get
			{
				return 列挙値.__landeroType;
			}
		}
	}
}
