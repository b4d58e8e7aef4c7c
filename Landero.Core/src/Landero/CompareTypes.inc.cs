/*
 * Enumerates comparison and logical operator kinds, plus two modes of equality strictness.
 */
namespace Landero
{
	public enum CompareTypes
	{
		None,
		Equal,
		Not,
		NotEqual,
		LargerThan,
		LargerEqual,
		SmallerThan,
		SmallEqual,
		And,
		Or,
		/// <summary>同じ種類で値も等しいことを比べます。</summary>
		PERFECTLY,
		/// <summary>種類の違いは問わず（変換して情報が落ちても）値が等しいことを比べます。</summary>
		LostInformation
	}
}
