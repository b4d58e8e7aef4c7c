/*
 * Represents a closed generic type as a template type plus PType arguments. MatchesTemplate tells
 * whether a given template and argument list describe this same instance.
 */
namespace Landero.TypeModel
{
	[非表示]
	public class PTypeGenerics : PTypePlugin
	{
		public readonly System.Type TempleteType;
		public readonly PType[] TypeParams;
		public PTypeGenerics(System.Type managedType,System.Type templeteType,PType[] typeParams,PNamespacePlugin plugin) : base(managedType, plugin, true)
		{
			TempleteType = templeteType;
			TypeParams = typeParams;
			this.correspondType = managedType;
		}
		internal bool MatchesTemplate(System.Type templeteType,System.Collections.Generic.List<PType> typeParams)
		{
			if (TempleteType==templeteType&&typeParams.Count==TypeParams.Length)
			{
				for (var i = 0; i < typeParams.Count && i < TypeParams.Length;i++)
				{
					// Arguments are compared by reference, so separate PType objects for the same
					// type do not match.
					if (!ReferenceEquals(typeParams[i], TypeParams[i]))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}
}
