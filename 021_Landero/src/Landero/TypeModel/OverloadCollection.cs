using System.Collections.Generic;

namespace Landero.TypeModel
{
	/// <summary>同じ動詞の手順定義の多重定義一覧です。</summary>
	public class OverloadCollection : List<手順定義>
	{
	}
}
