using System.Collections.Generic;

namespace Landero.TypeModel
{
	/// <summary>種類のフィールド一覧です。</summary>
	public class PFieldList : List<IPField>, IPFieldList
	{
	}
}
