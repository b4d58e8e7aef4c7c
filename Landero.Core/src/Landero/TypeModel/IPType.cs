using System;

namespace Landero.TypeModel
{
	/// <summary>プロデル型を表わします。</summary>
	public interface IPType
	{
		/// <summary>指定された型から代入が可能かどうかを判定します。</summary>
		/// <param name="ptype">代入元の型。</param>
		bool IsAssignable (IPType ptype);

		/// <summary>この型の名前を取得します。</summary>
		string Name { get; }
		/// <summary>プロデル型を内部処理型を取得します。</summary>
		Type ManagedType { get; }
	}
}
