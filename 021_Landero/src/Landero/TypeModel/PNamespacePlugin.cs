using System.Reflection;

namespace Landero.TypeModel
{
	/// <summary>プラグインのアセンブリを名前空間として表します。</summary>
	public class PNamespacePlugin : IPNamespace
	{
		protected readonly Assembly assembly;
		protected bool isComplete;

		public PNamespacePlugin(Assembly assembly)
		{
			this.assembly = assembly;
		}
	}
}
