using System;

namespace Landero {
	[AttributeUsage(AttributeTargets.Assembly)]
	public class PluginAcceptVersionAttribute : Attribute {
		public readonly string Version;
		
		public PluginAcceptVersionAttribute(string version) {
			this.Version = version;
		}
	}
    [AttributeUsage(AttributeTargets.Assembly)]
    public class PluginVersionAttribute : Attribute {
    	public readonly string Version;
    	public PluginVersionAttribute(string version) {
    		this.Version = version;
    	}
    }
}
