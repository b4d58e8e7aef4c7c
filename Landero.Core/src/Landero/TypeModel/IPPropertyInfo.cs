using System;
using System.Runtime.CompilerServices;

namespace Landero.TypeModel
{
	/// <summary>
	/// 設定項目定義を表すクラスです。設定項目定義と呼ばれます。
	/// </summary>
	[種類("設定項目定義",DocUrl="/core/reflection/defproperty.htm")]
	public interface IPPropertyInfo : IPMemberInfo, ILanderoClass
	{
		/// <summary>
		/// 可視状態を取得します。
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		bool	IsVisible( VisibilityTarget target );
		/// <summary>
		/// 説明を取得します。
		/// </summary>
		/// <returns></returns>
		string	GetDescription();
		/// <summary>
		/// 属性名表現を取得します。
		/// </summary>
		IPName	Names{get;}
		/// <summary>
		/// 書込可能な場合は真を取得します。
		/// </summary>
		bool	CanWrite{get;}
		/// <summary>
		/// 読込可能な場合は真を取得します。
		/// </summary>
		bool	CanRead{get;}
		/// <summary>
		/// 静的な場合は真を取得します。
		/// </summary>
		bool	IsStatic{get;}
		/// <summary>
		/// 列挙値型を取得します。
		/// </summary>
		/// <returns></returns>
		Type	GetEnumType();
		/// <summary>
		/// 動的生成の場合は真を取得します。
		/// </summary>
		bool	IsDynamic{get;}
		/// <summary>
		/// 値型を取得します。
		/// </summary>
		PType	ValueType{get;}
		/// <summary>
		/// マネージド値型を取得します。
		/// </summary>
		Type	ManagedType{get;}
		/// <summary>
		/// 必要な動作を取得します。
		/// </summary>
		RequireActions	RequireAction{get;}

	}
}
