/*
 * Exposes an indexer taking a number and a measure word as an ordinal accessor, passing both to
 * the indexer of the receiver's managed object through reflection.
 */
using System.Reflection;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグインの種類の序数添字（<c>this[int 番号, string 助数詞]</c> のインデクサ）を表します。
	/// 助数詞はインデクサに渡り、インデクサが意味を決めます（「番」なら要素、「列」なら列など）。
	/// </summary>
	public class POrdinalIndexerInfoPlugin : PPropertyInfoPlugin, IPOrdinalIndexerInfo
	{
		internal POrdinalIndexerInfoPlugin(PropertyInfo indexer, PTypePlugin declaringType)
			: base(indexer, new PName(indexer.Name), declaringType)
		{
		}

		public object GetOrdinalValue(ILanderoValue receiver, int index, string measureWord)
		{
			return PropertyInfo.GetValue(PType.GetManagedObject(receiver), new object[] { index, measureWord });
		}

		public void SetOrdinalValue(ILanderoValue receiver, int index, string measureWord, ILanderoValue value)
		{
			// The value is converted to the indexer's property type first; the index array follows
			// the indexer's parameter order, number then measure word.
			PropertyInfo.SetValue(PType.GetManagedObject(receiver), PConverter.ConvertTo(value, PropertyInfo.PropertyType), new object[] { index, measureWord });
		}
	}
}
