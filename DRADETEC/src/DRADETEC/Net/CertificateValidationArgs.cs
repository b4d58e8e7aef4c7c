using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DRADETEC.Net {
	/// <summary>
	/// 証明書認証用イベントパラメータを表します
	/// </summary>
	public class CertificateValidationArgs : EventArgs {
		/// <summary>
		/// 処理をキャンセルするかどうかを取得または設定します
		/// </summary>
		public bool Cancel;

		/// <summary>
		/// サーバーの証明書を取得します
		/// </summary>
		public readonly X509Certificate Certificate;

		/// <summary>
		/// 証明機関の証明書を取得します
		/// </summary>
		public readonly X509Chain Chain;

		/// <summary>
		/// SSL ポリシー エラーを取得します
		/// </summary>
		public readonly SslPolicyErrors SslPolicyErrors;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="Certificate">サーバーの証明書</param>
		/// <param name="Chain">証明機関の証明書</param>
		/// <param name="SslPolicyErrors">SSL ポリシー エラー</param>
		internal CertificateValidationArgs(X509Certificate Certificate, X509Chain Chain, SslPolicyErrors SslPolicyErrors) {
			// Cancel starts as true, so a handler that never sets it leaves the certificate
			// refused.
			Cancel = true;
			this.Certificate = Certificate;
			this.Chain = Chain;
			this.SslPolicyErrors = SslPolicyErrors;
		}
	}
}
