/*
 * Another ExtendParameter subclass with no added state, built with no arguments.
 */
namespace Landero.TypeModel
{
	public class PScopeParameter : ExtendParameter
	{
		public PScopeParameter()
		{
		}
	}
}
