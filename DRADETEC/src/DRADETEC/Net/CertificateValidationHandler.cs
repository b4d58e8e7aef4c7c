namespace DRADETEC.Net
{
	/// <summary>サーバー証明書を検証する時のイベントを処理するメソッドを表します。</summary>
	public delegate void CertificateValidationHandler(object sender, CertificateValidationArgs e);
}
