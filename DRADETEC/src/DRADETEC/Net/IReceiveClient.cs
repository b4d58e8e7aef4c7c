namespace DRADETEC.Net
{
	/// <summary>
	/// メールを受信するクライアントを表します。
	/// </summary>
	public interface IReceiveClient
	{
	}
}
