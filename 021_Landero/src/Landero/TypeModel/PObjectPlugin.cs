using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>プラグインの種類のオブジェクトを表します。</summary>
	public class PObjectPlugin
	{
	}
}
