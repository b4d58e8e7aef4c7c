/*
 * Declares the plug-in parameter definition for the attributive 「AのB」 form; it adds nothing to its
 * base.
 */
using System.Reflection;

namespace Landero.TypeModel
{
	/// <summary>
	/// 「AのB」の形で対象（<see cref="PTarget"/>）を受ける、プラグイン手順の実補語定義です。
	/// </summary>
	[非表示]
	public class AttributiveIndicatorComplement : 外部実補語定義
	{
		internal AttributiveIndicatorComplement(ParameterInfo parameterInfo, IPParticle particle)
			: base(parameterInfo, particle)
		{
		}
	}
}
