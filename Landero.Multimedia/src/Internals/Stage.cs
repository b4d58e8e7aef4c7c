namespace Internals
{
	/// <summary>
	/// The degree of a note name in its group of seven, Zero being the first (pitch class 0).
	/// </summary>
	internal enum Stage
	{
		Zero,
		One,
		Two,
		Three,
		Four,
		Five,
		Six
	}
}
