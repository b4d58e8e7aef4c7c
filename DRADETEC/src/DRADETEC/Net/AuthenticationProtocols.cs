namespace DRADETEC.Net
{
	/// <summary>
	/// 通信の暗号化方式を表します。
	/// </summary>
	/// <remarks>
	/// The clients test None, SSL, TLS and TryTLS; the other names are the spellings the Landero
	/// mail plug-in uses for the same four modes.
	/// </remarks>
	public enum AuthenticationProtocols
	{
		/// <summary>暗号化しない</summary>
		None = 0,
		/// <summary>暗号化しない</summary>
		Clear = None,
		/// <summary>接続直後から SSL/TLS で通信する</summary>
		SSL = 1,
		/// <summary>接続直後から SSL/TLS で通信する</summary>
		Ssl = SSL,
		/// <summary>STARTTLS で暗号化する（必須）</summary>
		TLS = 2,
		/// <summary>STARTTLS で暗号化する（必須）</summary>
		StartTLS = TLS,
		/// <summary>STARTTLS で暗号化する（必須）</summary>
		StartTls = TLS,
		/// <summary>サーバーが対応していれば STARTTLS で暗号化する</summary>
		TryTLS = 3,
		/// <summary>サーバーが対応していれば STARTTLS で暗号化する</summary>
		Auto = TryTLS,
	}
}
