/*
 * Declares an abstract base with no members beyond a parameterless constructor, implementing
 * IComplement and ILanderoClass.
 */
namespace Landero.TypeModel
{
	public abstract class ExtendParameter : IComplement, ILanderoClass
	{
		public ExtendParameter()
		{
		}
	}
}
