/*
 * Specializes the .NET property adapter for plug-in types: the name comes from a [設定項目]
 * attribute's PName when present, and code-generation order and the default value come from [生成設定]
 * and [DefaultValue].
 */
using System.Reflection;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグインの種類の設定項目（公開プロパティ）を表します。名前は [設定項目] 属性があればそこから、なければプロパティ名です。
	/// </summary>
	public class PPropertyInfoPlugin : PPropertyInfoManaged
	{
		public PPropertyInfoPlugin(PropertyInfo propertyInfo, 設定項目Attribute attribute, PTypePlugin declaringType)
			: this(propertyInfo, (attribute == null ? null : attribute.PName) ?? new PName(propertyInfo.Name), declaringType)
		{
		}

		protected PPropertyInfoPlugin(PropertyInfo propertyInfo, IPName names, PTypePlugin declaringType)
			: base(propertyInfo, names, declaringType)
		{
		}

		/// <summary>コードを生成するとき先に出力する設定項目の名前（[生成設定] の Dependence）を取得します。なければ null です。</summary>
		public string Dependence
		{
			get
			{
				var attr = PTypePlugin.GetCustomAttribute<生成設定Attribute>(PropertyInfo);
				return attr == null ? null : attr.Dependence;
			}
		}

		/// <summary>コードを生成するとき最後に出力するかどうか（[生成設定] の Last）を取得します。</summary>
		public bool GenerateLast
		{
			get
			{
				var attr = PTypePlugin.GetCustomAttribute<生成設定Attribute>(PropertyInfo);
				return attr != null && attr.Last;
			}
		}

		/// <summary>既定値（[DefaultValue] 属性の値）をスクリプトの値で取得します。属性がなければ null です。</summary>
		public object GetDefaultValue()
		{
			var attr = PTypePlugin.GetCustomAttribute<System.ComponentModel.DefaultValueAttribute>(PropertyInfo);
			// The attribute's raw value is turned into a script value by PConverter.ToPValue.
			return attr == null ? null : PConverter.ToPValue(attr.Value);
		}
	}
}
