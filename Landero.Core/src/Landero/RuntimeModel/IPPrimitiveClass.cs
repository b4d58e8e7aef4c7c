using System;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// 基本型を表すクラスのインターフェイスです。
	/// </summary>
	[種類("値型"), 非表示]
	public interface IPPrimitiveClass : IPValueType, ILanderoValue
	{
		/// <summary>
		/// Tells which built-in value kind this class wraps.
		/// </summary>
		new PPrimitiveType PrimitiveType { get; }
	}
}
