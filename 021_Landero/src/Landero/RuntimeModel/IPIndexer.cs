using Landero.Model;

namespace Landero
{
	/// <summary>
	/// A script value whose elements are read and written by index phrases (「配列の3番」), each
	/// evaluated in the caller's scope.
	/// </summary>
	public interface IPIndexer
	{
		ILanderoValue this[IPhrase indexPhrase, IScope scope] { get; set; }

		ILanderoValue this[IPhrase[] indexPhrases, IScope scope] { get; set; }
	}
}
