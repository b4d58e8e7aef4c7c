/*
 * String phrase type built from a phrase and scope, adding nothing to its base.
 */
using Landero.Model;
namespace Landero
{
	public class 文字列句 : 句
	{
		internal 文字列句(IPhrase c, IScope d)
			: base(c, d)
		{
		}
	}
}
