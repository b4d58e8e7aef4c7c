/*
 * Lists the numeric kinds a formula value can take, plus Operable.
 */
using System;
using Landero.TypeModel;

namespace Landero
{
	public enum FormulaValueType
	{
		None,
		Float,
		Double,
		Integer,
		Long,
		Short,
		Decimal,
		Operable
	}
}
