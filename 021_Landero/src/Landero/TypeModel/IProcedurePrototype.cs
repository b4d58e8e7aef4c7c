namespace Landero.TypeModel
{
	/// <summary>手順呼び出しの原型を表します。</summary>
	public interface IProcedurePrototype
	{
	}
}
