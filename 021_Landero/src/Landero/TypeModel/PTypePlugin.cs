using System;

namespace Landero.TypeModel
{
	/// <summary>プラグインで定義された種類を表します。</summary>
	public class PTypePlugin : PTypeManaged
	{
		public PTypePlugin(Type managedType, PNamespacePlugin plugin, bool isGeneric)
		{
			this.correspondType = managedType;
		}
	}
}
