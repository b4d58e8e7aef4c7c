namespace Imap.FlagCommands {
	/// <summary>
	/// サーバーがコマンドに対応しているかを表します。
	/// </summary>
	internal enum CommandSupport {
		Supported,
		NotSupported,
	}
}
