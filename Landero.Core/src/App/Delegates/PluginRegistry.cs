using Landero;
using Landero.TypeModel;
using Landero.RuntimeModel;
using Landero.Model;

namespace App.Delegates
{
	// registry of plugin objects for the host
	internal class PluginRegistry : IRdrHostWatcherService, IIreHostService
	{
		// registered plugin objects, keyed by object and type
		private System.Collections.Generic.Dictionary<string, PObjectPlugin> plugins = new System.Collections.Generic.Dictionary<string, PObjectPlugin>();
        public PluginRegistry()
		{
		}

		// Unregister a plugin object and its children
		internal void Unregister(PObjectPlugin plugin)
		{
			string key;
			// This must build the same key as MakeKey, object id text, a separator and type name, or
			// registered entries will never be removed.
			key = PluginRegistry.GetObjectId(plugin.ManagedObject) + "|" + plugin.LanderoType.Name;

			if (this.plugins.ContainsKey(key))
			{
				this.plugins.Remove(key);
			}

			// unregister children
			if (plugin.GetChildren() != null)
			{
				// Children are removed recursively, so each child's own children are unregistered
				// too.
				foreach(PObjectPlugin child in plugin.GetChildren())
				{
					if (child != null)
					{
						this.Unregister(child);
					}
				}
			}
		}	
		internal bool TryGetPlugin(ILanderoClass instance, PType type, out PObjectPlugin plugin)
		{
			string key = PluginRegistry.MakeKey(instance, type);
			return this.plugins.TryGetValue(key, out plugin);
		}
		internal void Register(ILanderoClass instance, PObjectPlugin plugin)
		{
			string key = PluginRegistry.MakeKey(instance, plugin.LanderoType);
			// Dictionary.Add throws if the same instance is registered twice for the same type
			// name.
			this.plugins.Add(key, plugin);
		}

		public void Close()
		{
			this.plugins.Clear();
		}
        // generate a key to search value
        static private string MakeKey(ILanderoClass instance, PType type)
        {
            // Each object gets its own id by reference, and the separator keeps id and name apart.
            return PluginRegistry.GetObjectId(instance) + "|" + type.Name;
        }

        // per-object ids, held weakly so registered objects can still be collected
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, string> objectIds = new System.Runtime.CompilerServices.ConditionalWeakTable<object, string>();
        private static long nextObjectId;

        static private string GetObjectId(object instance)
        {
            return objectIds.GetValue(instance, o => System.Threading.Interlocked.Increment(ref nextObjectId).ToString());
        }
    }
}
