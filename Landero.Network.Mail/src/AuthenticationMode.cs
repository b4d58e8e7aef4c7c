
namespace Landero.Network.Mail {
	/// <summary>
	/// セキュリティ保護による認証方式を表します。
	/// </summary>
	[列挙体]
	public enum AuthenticationMode {
		/// <summary>なし</summary>
		なし,
		/// <summary>SSL</summary>
		SSL,
		/// <summary>TLS</summary>
		TLS,
		/// <summary>自動</summary>
		自動
	}
}
