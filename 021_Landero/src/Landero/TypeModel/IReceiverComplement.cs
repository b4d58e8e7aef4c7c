namespace Landero.TypeModel
{
	/// <summary>受け手となるオブジェクトを指定する補語定義です。</summary>
	public interface IReceiverComplement : ISelfComplement
	{
	}
}
