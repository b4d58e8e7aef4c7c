namespace Landero.TypeModel
{
	/// <summary>
	/// 値を受け取らない補語定義（形式補語など）を表します。実引数の並びはここで終わります。
	/// </summary>
	public interface IVirtualComplement : IComplement
	{
	}
}
