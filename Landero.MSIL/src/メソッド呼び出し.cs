/*
 * Contract for call objects that can yield a reflected MethodInfo.
 */
using System.Reflection;


namespace Landero.MSIL
{
	public interface メソッド呼び出し : ILanderoClass
	{
		[除外]
		MethodInfo GetMethodInfo();
	}
}
