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
			// This must build the same key as MakeKey, hash code text followed by type name, or
			// registered entries will never be removed.
			key = plugin.ManagedObject.GetHashCode().ToString() + plugin.LanderoType.Name;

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
            // Hash codes are not unique, and plain concatenation with no separator lets different
            // hash and name pairs produce the same key.
            return instance.GetHashCode().ToString() + type.Name;
        }
    }
}
