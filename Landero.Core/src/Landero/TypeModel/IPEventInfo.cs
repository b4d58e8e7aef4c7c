using System;

namespace Landero.TypeModel
{
	/// <summary>
	/// イベント情報のインターフェイスを表します。
	/// </summary>
	public interface IPEventInfo : IPMemberInfo
	{
		/// <summary>
		/// イベントに結び付く代理型を取得します。
		/// </summary>
		Type EventHandlerType { get; }
	}
}
