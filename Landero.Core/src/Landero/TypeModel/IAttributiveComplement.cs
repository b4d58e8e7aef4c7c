namespace Landero.TypeModel
{
	/// <summary>
	/// 「の」で名詞に係る（連体の）補語定義を表します。この補語の助詞は手順を呼ぶ助詞の一覧に含めません。
	/// </summary>
	public interface IAttributiveComplement : IComplement
	{
	}
}
