/*
 * Parameter modes whose values are the matching ParameterAttributes flag combinations.
 */
using System.Reflection;

namespace Landero.MSIL
{
	[列挙体(typeof(ParameterAttributes))]
	public enum 型参照
	{
		なし = 0,

		参照引数 = ParameterAttributes.In | ParameterAttributes.Out,

		出力引数 = ParameterAttributes.Out
	}
}
