/*
 * Two ways a variable can be assigned: dynamic or static.
 */
namespace Landero.Model
{
	/// <summary>変数への代入方法を定義します。</summary>
	public enum VariableMode
	{
		Dynamic,
		Static
	}
}
