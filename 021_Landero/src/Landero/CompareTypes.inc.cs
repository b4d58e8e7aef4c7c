namespace Landero
{
	/// <summary>
	/// Comparison and logical operators that a condition may use; None means no operator.
	/// </summary>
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
		Or
	}
}
