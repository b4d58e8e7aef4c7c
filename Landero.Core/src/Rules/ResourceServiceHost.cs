/*
 * Supplies resources to scripts: resources for a scope come from that scope's current file, and
 * app-wide resources come from a ResourceManager over the entry assembly.
 */
using System.Resources;
using System.Reflection;
using Landero;
using Converters;
namespace Rules
{
	internal class ResourceServiceHost : IRdrResourceService, IIreHostService
	{
		ExecutableResource appResource;

		public ResourceServiceHost()
		{
		}

		/// <summary>スコープに対するリソースを返す</summary>
		public IRdrResource GetResourceFor(IScope scope)
		{
			return ((object)scope as ScriptScope).CurrentFile().Resources;
		}

		/// <summary>アプリ起動時のリソースファイルを返す</summary>
		public IRdrResource GetAppResource()
		{
			// Null until LoadResources has run.
			return appResource;
		}
		internal void LoadResources(string baseName)
		{
			var assem = Assembly.GetEntryAssembly();
			var res = new ResourceManager(baseName, assem);
			if (res != null) this.appResource = new ExecutableResource(res);
		}
	}

}
