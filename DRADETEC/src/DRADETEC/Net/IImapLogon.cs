namespace DRADETEC.Net
{
	/// <summary>
	/// IMAPサーバーへのログオン手順を表すインターフェイスです。
	/// </summary>
	public interface IImapLogon
	{
		/// <summary>
		/// サーバーの応答から次に送るコマンドを決めます。送受信を続ける場合は true を返します。
		/// </summary>
		bool Connection(string Receive, out string Send, out string LogMessage);
		/// <summary>
		/// ログアウト時に送るコマンドを決めます。さらに送信が必要な場合は true を返します。
		/// </summary>
		bool Exit(string Receive, out string Send);
		/// <summary>
		/// ログオン手順を最初の状態に戻します。
		/// </summary>
		void Initialize();
		/// <summary>
		/// ログオンが完了したかを取得します。
		/// </summary>
		bool Logon { get; }
	}
}
