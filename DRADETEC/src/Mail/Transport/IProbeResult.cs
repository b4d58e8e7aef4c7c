namespace Mail.Transport
{
	/// <summary>
	/// 接続直後にサーバーの最初の応答を読むセッションを表します。
	/// </summary>
	internal interface IProbeResult
	{
		/// <summary>サーバーの最初の応答</summary>
		string ProbeResult { get; }
	}
}
