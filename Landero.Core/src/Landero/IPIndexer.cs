using Landero.Model;

namespace Landero
{
	/// <summary>
	/// A value whose elements are read and written through one index phrase, evaluated in the given scope.
	/// </summary>
	public interface IPIndexer
	{
		ILanderoValue this[IPhrase indexPhrase, IScope scope] {get; set;}
	}
}
