namespace Landero.TypeModel
{
	/// <summary>エンジンごとのプラグイン管理を行います。</summary>
	public class PluginManager
	{
	}
}
