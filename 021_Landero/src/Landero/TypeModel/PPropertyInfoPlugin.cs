namespace Landero.TypeModel
{
	/// <summary>プラグインの種類の設定項目を表します。</summary>
	public class PPropertyInfoPlugin : IPPropertyInfo
	{
	}
}
