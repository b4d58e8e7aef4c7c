namespace DRADETEC.Net
{
	/// <summary>
	/// SMTPサーバーへの認証手順を表すインターフェイスです。
	/// </summary>
	public interface ISmtpLogon
	{
		/// <summary>
		/// 接続直後に送る挨拶コマンド (EHLO など) を返します。
		/// </summary>
		string Greeting(string ServerLastMessage);
		/// <summary>
		/// サーバーの応答から次に送るコマンドと、ログに残す文字列を決めます。
		/// 送受信を続ける場合は true を返します。
		/// </summary>
		bool Connection(string ServerLastMessage, out string CommandResult, out string SendText);
		/// <summary>
		/// 認証が完了したかを取得します。
		/// </summary>
		bool Logon { get; }
		/// <summary>
		/// 認証手順を最初の状態に戻します。
		/// </summary>
		void Initialize();
	}
}
