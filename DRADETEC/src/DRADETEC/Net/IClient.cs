namespace DRADETEC.Net
{
	/// <summary>
	/// メールサーバーに接続するクライアントを表します。
	/// </summary>
	public interface IClient
	{
	}
}
