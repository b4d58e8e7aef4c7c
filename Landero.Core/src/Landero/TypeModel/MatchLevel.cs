namespace Landero.TypeModel
{
	/// <summary>
	/// Lower values mean a closer match; FindOverload treats PerfectMatch as final and Mismatch as
	/// no usable candidate.
	/// </summary>
	public enum MatchLevel
	{
		PerfectMatch = 0,
		Match = 1,
		Mismatch = 2,
		MissingOne = 3,
	}
}
