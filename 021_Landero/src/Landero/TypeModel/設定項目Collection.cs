using System.Collections.ObjectModel;

namespace Landero.TypeModel
{
	/// <summary>設定項目定義の一覧です。名前で引けます。</summary>
	public class 設定項目Collection : KeyedCollection<string, IPPropertyInfo>
	{
		protected override string GetKeyForItem(IPPropertyInfo item)
		{
			return item.Name;
		}
	}
}
