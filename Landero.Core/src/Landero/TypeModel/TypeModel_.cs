/*
 * 列挙型定義 gives an enum PType its name and key names from a 列挙体定義文, reading each key's string by its
 * index.
 */
using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.TypeModel
{
	[非表示]
	public class 列挙型定義:PTypeEnum
	{
		readonly 列挙体定義文 definition;
		public 列挙型定義(列挙体定義文 enumStruct)
		{
			this.definition = enumStruct;
			this.name = enumStruct.Name;
		}
		public override System.String[] GetNames()
		{
			var len = definition.Keys.Length;
			var result=new System.String[len];
			for (int i = 0; i < len; i++)
			{
				result[i] = definition.GetKeyString(i);
			}
			return result;
		}
	}
}
