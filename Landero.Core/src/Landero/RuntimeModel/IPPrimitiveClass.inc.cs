/*
 * Enumerates the primitive value kinds and declares the interface for primitive classes. That
 * interface combines comparison and conversion contracts with a PrimitiveType property naming the
 * kind.
 */
using System;

namespace Landero.RuntimeModel
{
	public enum PPrimitiveType
	{
		String,
		Integer,
		Long,
		Double,
		Float,
		Decimal,
		Boolean,
		BinaryData,
		Enumrator,
		Range,
		DateTime,
		TimeSpan,
		Color,
		Short,
		Struct
	}

	/// <summary>
	/// 基本型を表すクラスのインターフェイスです。
	/// </summary>
	[種類("値型"), 非表示]
	public interface IPPrimitiveClass : ILanderoClass, IPComparable, IPStringConvertable, IPConvertable
	{
		PPrimitiveType PrimitiveType { get; }
	}
}
