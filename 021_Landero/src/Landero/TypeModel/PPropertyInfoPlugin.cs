using System.Reflection;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグインの種類の設定項目（[設定項目] 属性の付いたプロパティ）を表します。名前は属性から取ります。
	/// </summary>
	public class PPropertyInfoPlugin : PPropertyInfoManaged
	{
		public PPropertyInfoPlugin(PropertyInfo propertyInfo, 設定項目Attribute attribute, PTypePlugin declaringType)
			: this(propertyInfo, attribute.PName ?? new PName(propertyInfo.Name), declaringType)
		{
		}

		protected PPropertyInfoPlugin(PropertyInfo propertyInfo, IPName names, PTypePlugin declaringType)
			: base(propertyInfo, names, declaringType)
		{
		}
	}
}
