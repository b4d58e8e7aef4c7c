/*
 * Extends the indexer contract with indexing by an array of phrases within a scope.
 */
using Landero;
using Landero.Model;

namespace Landero
{
	public interface IPMultiIndexer : IPIndexer
	{
		ILanderoValue this[IPhrase[] indexPhrases, IScope scope] {get; set;}
	}
}
