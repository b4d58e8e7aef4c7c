namespace Landero.TypeModel
{
	/// <summary>手順の補語（引数）定義を表します。</summary>
	public interface IComplement
	{
	}
}
