using System;
using System.Reflection;
using Landero.Model.Phrase;

namespace Landero.TypeModel
{
/// <summary>
/// 列挙型実補語
/// </summary>
	[非表示]
	public class EnumParticleInfo : 外部実補語定義
	{
		/// <summary>
		/// 列挙型
		/// </summary>
		public readonly Type EnumType;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="particle">交点符</param>
		/// <param name="parameterInfo">パラメータ属性情報</param>
		/// <param name="enumType">列挙型型情報</param>
		public EnumParticleInfo(IPParticle particle, ParameterInfo parameterInfo , Type enumType) :base(parameterInfo , particle)
		{
			// Enum type used to resolve this parameter's values.
			EnumType = enumType;
		}
	}
}
