/*
 * A list of property definitions keyed by their Name, which KeyedCollection keeps indexed as items
 * are added or removed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Landero.TypeModel
{
	/// <summary>
	/// 設定項目定義の一覧です。名前で引けます。
	/// </summary>
	public class 設定項目Collection : KeyedCollection<string, IPPropertyInfo>
	{
		/// <summary>
		/// Adding a second item with an existing name throws ArgumentException.
		/// </summary>
		protected override string GetKeyForItem(IPPropertyInfo item)
		{
			return item.Name;
		}

		/// <summary>指定した名前の設定項目があるかどうかを判定します。</summary>
		public bool ContainsKey(string name)
		{
			return Contains(name);
		}

		/// <summary>設定項目の一覧を取得します。</summary>
		public IEnumerable<IPPropertyInfo> Values
		{
			// Items yields the entries in list order.
			get { return Items; }
		}
	}
}
