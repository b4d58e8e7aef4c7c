namespace Landero.TypeModel
{
	/// <summary>手順の「自分」（受け手）を表す補語定義です。</summary>
	public interface ISelfComplement : IComplement
	{
	}
}
